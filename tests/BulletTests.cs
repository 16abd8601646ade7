/*
 * Checks bullets, emitters, seeds and flowers in stage1 after a new game, with
 * Player.EnableInvincibleForever called so that enemy fire does not end the run. Each test builds
 * its own inactive prefabs with Scenes.Prefab and Scenes.Body and clones them into the scene with
 * Instantiate at a position and a z angle. It then runs frames through the game's Step and checks
 * the live objects by tag, or their velocity, scale and position. An emitter gets its bullet
 * prefab through a public field named Bullet, which is set by reflection. A destroyed clone tests
 * false as a bool, and that is how the tests see that something has gone.
 */
using UnityEngine;
using Xunit;

// prefabs placed in stage1 as a level would place them
public class BulletTests : Play
{
	public BulletTests() {
		NewGame();
		Player.EnableInvincibleForever();
	}

	/// <summary>
	/// The tag is also the object's name, so the clones can be counted by tag; Body gives each one
	/// a Rigidbody2D and a 0.2 square box, which the overlap checks need.
	/// </summary>
	private static GameObject Prefab<T>( string tag, int layer ) where T : MonoBehaviour, new() {
		GameObject prefab = Scenes.Prefab( tag, layer );
		prefab.tag = tag;
		Scenes.Body( prefab, 0.2f );
		prefab.AddComponent<T>();
		return prefab;
	}

	/// <summary>
	/// Reflection is needed because T is only known to be a MonoBehaviour; if T has no public field
	/// Bullet, GetField returns null and SetValue then throws. The emitter gets no body, so nothing
	/// can overlap it.
	/// </summary>
	private static GameObject Emitter<T>( GameObject bullet ) where T : MonoBehaviour, new() {
		GameObject prefab = Scenes.Prefab( "Emitter", 0 );
		prefab.tag = "Emitter";
		typeof(T).GetField( "Bullet" ).SetValue( prefab.AddComponent<T>(), bullet );
		return prefab;
	}

	/// <summary>
	/// Returns the clone, not the prefab, so that the asserts which follow watch the object in the
	/// scene.
	/// </summary>
	private static GameObject Place( GameObject prefab, float x, float y, float angle = 0f ) => (GameObject)Object.Instantiate( prefab, new Vector3( x, y ), Quaternion.Euler( 0f, 0f, angle ) );

	private static GameObject[] All( string tag ) => GameObject.FindGameObjectsWithTag( tag );

	/// <summary>
	/// Gives the direction of flight in degrees, counterclockwise from +x, in (-180, 180]; a bullet
	/// moving straight down gives -90.
	/// </summary>
	private static float Angle( GameObject bullet ) {
		Vector2 v = bullet.GetComponent<Rigidbody2D>().velocity;
		return Mathf.Atan2( v.y, v.x ) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// Treats the last object that FindGameObjectsWithTag returns as the newest one; the lookup
	/// runs twice, and an empty result throws.
	/// </summary>
	private static GameObject Last( string tag ) => All( tag )[All( tag ).Length - 1];

	[Fact]
	public void EnemyNormalFiresOnceDownAlongItsOwnUpAndGoes() {
		// A turn of 90 degrees about z takes local down (0, -1) to (1, 0), so a speed of 3 along
		// it gives the velocity (3, 0) asserted below. After one frame the emitter itself must be
		// gone.
		GameObject placed = Place( Emitter<BltCtl_EnemyNormal>( Prefab<Bullet_enemy_normal>( "Bullet", 0 ) ), 1f, 2f, 90f );
		Run( "1" );
		Assert.False( placed );
		Vector2 v = Assert.Single( All( "Bullet" ) ).GetComponent<Rigidbody2D>().velocity;
		Assert.Equal( 3f, v.x, 3 );
		Assert.Equal( 0f, v.y, 3 );
	}

	[Fact]
	public void SearchEmittersAimAtThePlayerOrAtTheirAngleInTenDegreeSteps() {
		GameObject bullet = Prefab<Bullet_enemy_normal>( "Bullet", 0 );
		// BuildStage1 puts the player at (0, -3), and no movement input is given, so from (3, 1)
		// the way to the player is (-3, -4), about -126.87 degrees.
		float fToPlayer = Mathf.Atan2( -4f, -3f ) * Mathf.Rad2Deg;
		Place( Emitter<BltCtl_EnemySearch>( bullet ), 3f, 1f );
		Run( "1" );
		Assert.Equal( fToPlayer, Angle( Last( "Bullet" ) ), 2 );
		for( int i = 0; i < 20; i++ ) {
			Place( Emitter<BltCtlEnemyRandomSearch>( bullet ), 3f, 1f );
			Run( "1" );
			// The random search may stray up to 30 degrees either side of the aim; the extra 0.01
			// takes up float rounding.
			Assert.InRange( Angle( Last( "Bullet" ) ), fToPlayer - 30.01f, fToPlayer + 30.01f );
		}
		GameObject search32 = Emitter<BltCtl_EnemySearch32>( bullet );
		search32.GetComponent<BltCtl_EnemySearch32>().SetAngle = 47f;
		Place( search32, 3f, 1f );
		Run( "1" );
		// 47 gives 40, not 50, so the set angle is cut down to a multiple of ten rather than
		// rounded to the nearest one, and the player's place plays no part.
		Assert.Equal( 40f, Angle( Last( "Bullet" ) ), 2 );
	}

	[Fact]
	public void KukuruTwoWayFiresFivePairsTwoTenthsOfASecondApart() {
		GameObject placed = Place( Emitter<BltCtl_Kukuru2wayStraight>( Prefab<BulletTornado>( "Bullet", 0 ) ), 0f, 2f );
		Run( "1" );
		Assert.Equal( 2, All( "Bullet" ).Length );
		// Two bullets after 13 frames and four after 14 put the gap between pairs at 13 frames of
		// 1/60 s, about 0.217 s, just past 0.2 s.
		Run( "12" );
		Assert.Equal( 2, All( "Bullet" ).Length );
		Run( "1" );
		Assert.Equal( 4, All( "Bullet" ).Length );
		// By 74 frames in all, exactly five pairs (10 bullets) exist, with no sixth, and the
		// emitter has removed itself.
		Run( "60" );
		Assert.Equal( 10, All( "Bullet" ).Length );
		Assert.False( placed );
	}

	[Fact]
	public void KukuruEightWayFiresFiveVolleysOfEight() {
		GameObject placed = Place( Emitter<BltCtl_Kukuru8way>( Prefab<BulletTornado>( "Bullet", 0 ) ), 0f, 0f );
		// No volley in the first 15 frames (a quarter second), eight bullets on the 16th, then 40
		// by frame 80, which is five volleys.
		Run( "15" );
		Assert.Empty( All( "Bullet" ) );
		Run( "1" );
		Assert.Equal( 8, All( "Bullet" ).Length );
		Run( "64" );
		Assert.Equal( 40, All( "Bullet" ).Length );
		Assert.False( placed );
	}

	[Fact]
	public void EmittersOutsideTheShotAreaGoWithoutFiring() {
		GameObject bullet = Prefab<Bullet_enemy_normal>( "Bullet", 0 );
		GameObject tornado = Prefab<BulletTornado>( "Bullet", 0 );
		// Each emitter sits where the test treats it as outside its shot area (y -2.6, y 5.1, x
		// -3.1, x 3.1, y -4). A second later there must be no emitters and no bullets.
		Place( Emitter<BltCtl_EnemyNormal>( bullet ), 0f, -2.6f );
		Place( Emitter<BltCtl_EnemySearch>( bullet ), 0f, 5.1f );
		Place( Emitter<BltCtlEnemyRandomSearch>( bullet ), -3.1f, 0f );
		Place( Emitter<BltCtl_EnemySearch32>( bullet ), 3.1f, 0f );
		Place( Emitter<BltCtl_Kukuru2wayStraight>( tornado ), 0f, -4f );
		Place( Emitter<BltCtl_Kukuru8way>( tornado ), 0f, -4f );
		Run( "60" );
		Assert.Empty( All( "Emitter" ) );
		Assert.Empty( All( "Bullet" ) );
	}

	[Fact]
	public void SeedGrowsSwallowsBulletsOfBothSidesAndTurnsIntoItsFlowerEmitter() {
		GameObject flowerCtl = Emitter<BltCtl_SeedFlower>( Prefab<Blt_Flower>( "Flower", 0 ) );
		GameObject seed = Prefab<BulletSeed>( "Seed", 0 );
		// The seed needs a child with a SpriteRenderer as its Sprite, and the flower emitter as
		// FlowerCtl.
		GameObject sprite = new GameObject( "Sprite" );
		sprite.AddComponent<SpriteRenderer>();
		sprite.transform.SetParent( seed.transform );
		seed.GetComponent<BulletSeed>().FlowerCtl = flowerCtl;
		seed.GetComponent<BulletSeed>().Sprite = sprite;
		GameObject placed = Place( seed, 0f, 0f );
		Run( "60" );
		float fGrown = placed.transform.localScale.x;
		Assert.True( fGrown >= 2f );
		for( int i = 0; i < 15; i++ ) {
			// These bullets carry the two bullet layers, where the other tests leave layer 0. The
			// player shots get speed 0, so they stay on the seed instead of flying off.
			Place( Prefab<Bullet_enemy_normal>( "Bullet", Scenes.LAYER_BULLET_ENEMY ), 0f, 0f );
			Place( Prefab<Bullet_thiko_normal>( "Bullet", Scenes.LAYER_BULLET_PLAYER ), 0f, 0f ).GetComponent<Bullet_thiko_normal>().speed = 0f;
		}
		Run( "2" );
		Assert.Empty( All( "Bullet" ) );
		// 30 bullets are swallowed, and the expected growth is 2.5 × 30 / 300 = 0.25 on the scale.
		Assert.Equal( fGrown + 2.5f * 30 / 300, placed.transform.localScale.x, 3 );
		Run( "540" );
		Assert.False( placed );
		Assert.Single( All( "Emitter" ) );
		Run( "40" );
		// The seed must be gone by frame 602 of the test, leaving one emitter. Forty frames later
		// there are 50 flowers and the emitter has gone.
		Assert.Equal( 50, All( "Flower" ).Length );
		Assert.Empty( All( "Emitter" ) );
	}

	[Fact]
	public void FlowerGrowsInThreeStepsAndSwallowsEnemyBulletsDroppingItsItemUntilTheThird() {
		GameObject flower = Prefab<Blt_Flower>( "Flower", 0 );
		flower.GetComponent<Blt_Flower>().Item = Prefab<Bullet_enemy_normal>( "Item", 0 );
		GameObject placed = Place( flower, 2f, 0f );
		// The scale must read 0.2 after 8 frames, 0.5 after 14, and near 1 after 20.
		Run( "8" );
		Assert.Equal( 0.2f, placed.transform.localScale.x );
		Run( "6" );
		Assert.Equal( 0.5f, placed.transform.localScale.x );
		Run( "6" );
		Assert.InRange( placed.transform.localScale.x, 0.8f, 1.2f );
		// Each enemy bullet that lands on the flower is swallowed and leaves one more Item (a
		// Bullet_enemy_normal prefab tagged Item, so it is not counted as a Bullet); after the
		// third one the flower itself is gone.
		for( int i = 1; i <= 3; i++ ) {
			Assert.True( placed );
			Place( Prefab<Bullet_enemy_normal>( "Bullet", Scenes.LAYER_BULLET_ENEMY ), 2f, 0f );
			Run( "1" );
			Assert.Empty( All( "Bullet" ) );
			Assert.Equal( i, All( "Item" ).Length );
		}
		Assert.False( placed );
	}

	[Fact]
	public void FlowerGoesAfterTenSeconds() {
		GameObject placed = Place( Prefab<Blt_Flower>( "Flower", 0 ), 2f, 0f );
		// Still there after 610 frames (about 10.17 s) and gone by 630.
		Run( "610" );
		Assert.True( placed );
		Run( "20" );
		Assert.False( placed );
	}

	[Fact]
	public void NormalShotFliesUpAtItsSpeedAndGoesAfterThreeQuartersOfASecond() {
		GameObject shot = Place( game.BulletPlayer, 2f, -2f );
		Run( "1" );
		Assert.Equal( 10f, shot.GetComponent<Rigidbody2D>().velocity.y );
		// Alive after 43 frames and gone by 47, which brackets 45 frames: three quarters of a
		// second at 1/60 s.
		Run( "42" );
		Assert.True( shot );
		Run( "4" );
		Assert.False( shot );
	}

	[Fact]
	public void LazerStaysAboveThePlayerPlaysItsTwoSoundsAndGoesAfter300Frames() {
		GameObject lazer = Scenes.Prefab( "Bullet_thiko_lazer", Scenes.LAYER_BULLET_PLAYER );
		lazer.AddComponent<AudioSource>().clip = Resources.Load( "BGM/alarm" ) as AudioClip;
		lazer.AddComponent<AudioSource>().clip = Resources.Load( "BGM/hald" ) as AudioClip;
		lazer.AddComponent<Bullet_thiko_lazer>();
		GameObject placed = Place( lazer, 0f, 0f );
		Run( "1" );
		// The lazer was placed at y 0 and now sits at y -1.1, which is 1.9 above the player at y
		// -3.
		Assert.Equal( -1.1f, placed.transform.position.y, 3 );
		Assert.Contains( "audio: play once hald", heard.ToString() );
		Assert.DoesNotContain( "audio: play once alarm", heard.ToString() );
		Run( "59" );
		Assert.Contains( "audio: play once alarm", heard.ToString() );
		// Frames 1 + 59 + 239 = 299 leave it alive; the 300th frame removes it.
		Run( "239" );
		Assert.True( placed );
		Run( "1" );
		Assert.False( placed );
	}

	[Fact]
	public void WhatLeavesTheDestroyAreaIsDestroyed() {
		GameObject bullet = Prefab<Bullet_enemy_normal>( "Bullet", 0 );
		GameObject staying = Place( bullet, 3.8f, 0f );
		GameObject leaving = Place( bullet, 3.8f, 1f );
		// Moving 0.1 a frame from x 3.8, the 0.2 box passes x 4.1, where it no longer overlaps the
		// 8-wide DestroyArea, whose edge is at x 4. The check expects this between frame 3 and
		// frame 5.
		leaving.GetComponent<Rigidbody2D>().velocity = new Vector2( 6f, 0f );
		Run( "2" );
		Assert.True( leaving );
		Run( "3" );
		Assert.False( leaving );
		Assert.True( staying );
	}
}
