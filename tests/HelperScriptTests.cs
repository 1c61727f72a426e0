/*
 * Checks the smaller helper scripts one at a time: the gameplay cast-button input across press,
 * hold and release frames, the billboard that turns an enemy's sprite to the main camera, the face
 * highlighter in its own scene, the ProGrids axis masks and snap units, and a few extension
 * methods. Each test builds its own scene or objects.
 */
using System;
using ProBuilder2.Common;
using ProGrids;
using UnityEngine;
using Xunit;

public class HelperScriptTests
{
	[Fact]
	public void CastButtonFollowsTheCastButton()
	{
		SceneTests.StartPlay();
		var input = Input_Gameplay.instance;
		// Down is true only on the first frame after the press and Up only on the first frame
		// after the release; the held state stays true between them.
		Host.Press("Cast");
		Host.Frame();
		Assert.Equal((true, true, false), (input.CastButton(), input.CastButton_Down(), input.CastButton_Up()));
		Host.Frame();
		Assert.Equal((true, false, false), (input.CastButton(), input.CastButton_Down(), input.CastButton_Up()));
		Host.Release("Cast");
		Host.Frame();
		Assert.Equal((false, false, true), (input.CastButton(), input.CastButton_Down(), input.CastButton_Up()));
	}

	[Fact]
	public void BillboardTurnsToFaceTheMainCamera()
	{
		SceneTests.StartPlay();
		var enemy = EnemyPools.instance.ActivateEnemy(Vector3.zero);
		// The enemy is moved to (15, 0, 0), and one frame lets the billboard turn before its
		// forward direction, rotation times +z, is compared with the unit vector toward the
		// camera.
		enemy.GetComponent<EnemyLifecycle>().OnActive(new Vector3(15f, 0f, 0f));
		Host.Frame();
		Transform sprite = enemy.transform.GetComponentInChildren<billboard>().transform;
		Vector3 toCamera = Camera.main.transform.position - sprite.position;
		Vector3 facing = sprite.rotation * new Vector3(0f, 0f, 1f);
		Assert.True(Vector3.Distance(facing, toCamera * (1f / toCamera.magnitude)) < 1e-4f);
	}

	[Fact]
	public void HighlightKeepsExactlyTheFaceNearestTheMovingObjectBlue()
	{
		Scenes.Start("Highlight");
		var mover = Scenes.objects["Highlighter"].GetComponent<HighlightNearestFace>();
		for (int second = 0; second < 3; second++)
		{
			Host.Run(1f);
			// The target is read again each second, and the nearest face is found by brute force
			// over all 625 face centres.
			var plane = Scenes.Get<pb_Object>(mover, "target");
			Assert.Equal(625, plane.faces.Length);
			int nearest = 0;
			for (int i = 0; i < plane.faces.Length; i++)
				if (Vector3.Distance(Program.FaceCentre(plane, i), mover.transform.position) < Vector3.Distance(Program.FaceCentre(plane, nearest), mover.transform.position))
					nearest = i;
			// IndexOf finds the first blue face, and 624 whites out of 625 leaves room for exactly
			// that one blue face.
			Assert.Equal(nearest, Array.IndexOf(plane.colors, Color.blue));
			Assert.Equal(624, Array.FindAll(plane.colors, c => c.Equals(Color.white)).Length);
		}
	}

	[Theory]
	[InlineData(ProGrids.Axis.X, 1f, 0f, 0f)]
	[InlineData(ProGrids.Axis.NegX, 1f, 0f, 0f)]
	[InlineData(ProGrids.Axis.Y, 0f, 2f, 0f)]
	[InlineData(ProGrids.Axis.NegY, 0f, 2f, 0f)]
	[InlineData(ProGrids.Axis.Z, 0f, 0f, 3f)]
	[InlineData(ProGrids.Axis.NegZ, 0f, 0f, 3f)]
	[InlineData(ProGrids.Axis.None, 1f, 2f, 3f)]
	public void AxisMasksKeepOrZeroTheNamedComponent(ProGrids.Axis axis, float x, float y, float z)
	{
		// The mask ignores sign, so NegX keeps x just as X does. The inverse is the remaining
		// components, for example (0, 2, 3) for X, except that None keeps every component in both.
		var v = new Vector3(1f, 2f, 3f);
		Vector3 kept = pg_Enum.AxisMask(v, axis);
		Assert.Equal(new Vector3(x, y, z), kept);
		Assert.Equal(axis == ProGrids.Axis.None ? v : v - kept, pg_Enum.InverseAxisMask(v, axis));
	}

	[Fact]
	public void SnapUnitValueGivesMetres()
	{
		// An unknown unit, cast from 99, gives 1 like Meter; Inch and Yard are compared to five
		// decimals.
		Assert.Equal(new[] { 1f, 0.01f, 0.001f, 0.3048f, 1f }, Array.ConvertAll(new[] { SnapUnit.Meter, SnapUnit.Centimeter, SnapUnit.Millimeter, SnapUnit.Foot, (SnapUnit)99 }, pg_Enum.SnapUnitValue));
		Assert.Equal(0.0254f, pg_Enum.SnapUnitValue(SnapUnit.Inch), 5);
		Assert.Equal(0.9144f, pg_Enum.SnapUnitValue(SnapUnit.Yard), 5);
	}

	[Fact]
	public void ExtensionsFindSumAndTestTheFrustum()
	{
		var camera = new GameObject("Camera").AddComponent<Camera>();
		var other = new GameObject("Other").transform;
		Assert.True(new[] { other, camera.transform }.Contains(camera.transform));
		Assert.False(new[] { other }.Contains(camera.transform));
		Assert.Equal(6f, new Vector3(1f, 2f, 3f).Sum());
		// With the default 60 degree field of view and 16:9 aspect, at distance 10 the view
		// reaches about 10·tan 30° ≈ 5.8 up and 10.3 across from centre. So x = 100 falls outside,
		// and z = -10 is behind.
		Assert.True(camera.InFrustum(new Vector3(0f, 0f, 10f)));
		Assert.False(camera.InFrustum(new Vector3(100f, 0f, 10f)));
		Assert.False(camera.InFrustum(new Vector3(0f, 0f, -10f)));
	}
}
