/*
 * Component of the enemy bullet; it carries only a public speed and defines no methods.
 */
using UnityEngine;

public class Bullet_enemy_normal : MonoBehaviour {

	public float speed = 3.0f;	// 速度は発射側が設定する
}
