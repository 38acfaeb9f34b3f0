/*
 * Plays scene 4 from a fresh data folder, then checks at set waits that the sorcerer's animator
 * stops and the camera settles on the origin.
 */
using UnityEngine;
using Xunit;

public class TrailerTests
{
	[Fact]
	public void TheSorcererStopsAndTheCameraZoomsOutToTheOrigin()
	{
		Play.Fresh();
		Player.Start(4);
		Player.Run("wait 5");
		Assert.True(GameObject.Find("Sorcerer").GetComponent<Animator>().enabled);
		Player.Run("wait 1.5");
		Assert.False(GameObject.Find("Sorcerer").GetComponent<Animator>().enabled);
		Player.Run("wait 5");
		// After 11.5 seconds in all, the zoom has ended at size 5.12 with x 0, both within three
		// decimals.
		Assert.Equal(5.12f, Camera.main.orthographicSize, 3);
		Assert.Equal(0f, Camera.main.transform.position.x, 3);
	}
}
