using UnityEngine;
using Xunit;

public class CameraFitTests
{
	static float SizeOn(int width, int height)
	{
		Host.Reset();
		Screen.SetResolution(width, height, true);
		Camera cam = null;
		Host.Build(() => cam = StartScenes.Camera(5f));
		Host.Step();
		return cam.orthographicSize;
	}

	// Job 14: the scene's view grows on a narrow (4:3) screen, shrinks on a wide (20:9) one, and stays on 16:9;
	// there, a camera that fits 4:3 grows by its correction.
	[Fact]
	public void CameraSizeFollowsNarrowAndWideScreens()
	{
		Assert.Equal(5f, SizeOn(1920, 1080));
		Assert.Equal(4.44f, SizeOn(2400, 1080), 2);
		Assert.Equal(5.71f, SizeOn(1024, 768), 2);

		var cam = new GameObject("Camera", typeof(Camera), typeof(C_CamTransformTo3x4)).GetComponent<Camera>();
		Assert.Equal(6.2f, cam.orthographicSize, 3);
	}
}
