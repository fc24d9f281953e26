/*
 * Unit tests of the steer buttons and the tilt control on a fresh game. Each test adds a component
 * headlessly, feeds it presses or accelerometer readings, and reads RacingUI.instance's steer
 * value and drift flag after simulated time.
 */
using UnityEngine;
using Xunit;

public class SteeringTests
{
	static SteerButton Button(int side)
	{
		// A negative side makes a LeftButton; zero or positive makes a RightButton.
		SteerButton button = Headless.Add<SteerButton>(new GameObject(side < 0 ? "LeftButton" : "RightButton"));
		button.nLRBtn = side;
		return button;
	}

	[Fact]
	public void PressSteersHoldDriftsReleaseClears()
	{
		Game.Fresh();
		SteerButton left = Button(-1), right = Button(1);
		Headless.Frame();

		left.OnButtonDown();
		right.OnButtonDown();
		// With both buttons held, steering reads -1 at 0.2 s, and drift only turns on between 0.2
		// s and 0.5 s of holding.
		Headless.Run(0.2f);
		Assert.Equal(-1f, RacingUI.instance.nSteerValue);
		Assert.False(RacingUI.instance.bDrift);

		Headless.Run(0.3f);
		Assert.True(RacingUI.instance.bDrift);

		// Releasing right keeps full left; releasing left then clears steering and drift, and
		// drift stays off afterwards.
		right.OnButtonnUp();
		Assert.Equal(-1f, RacingUI.instance.nSteerValue);
		left.OnButtonnUp();
		Assert.Equal(0f, RacingUI.instance.nSteerValue);
		Assert.False(RacingUI.instance.bDrift);
		Headless.Run(0.5f);
		Assert.False(RacingUI.instance.bDrift);
	}

	[Fact]
	public void TiltSteersWhicheverWayThePhoneIsHeld()
	{
		Game.Fresh();
		Headless.Add<SteerGravity>(new GameObject("SteerGravity"));

		Headless.Acceleration = new Vector3(0.5f, -0.8f, 0f);
		Headless.Frame();
		Assert.Equal(0.5f, RacingUI.instance.nSteerValue, 3);

		// Only the sign of y flips from the first reading, and the steer value flips from 0.5 to
		// -0.5.
		Headless.Acceleration = new Vector3(0.5f, 0.8f, 0f);
		Headless.Frame();
		Assert.Equal(-0.5f, RacingUI.instance.nSteerValue, 3);
	}
}
