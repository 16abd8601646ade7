/*
 * Holds a public speed of 3 by default and defines no methods of its own.
 */
using UnityEngine;

public class BulletTornado : MonoBehaviour {

	public float speed = 3.0f;	// 速度は発射側が設定する
}
