/*
 * Gives scene-wide access to gameplay input through the static instance set in Awake. The Cast
 * state is read live from Unity's "Cast" input button on each call, while this class never writes
 * the public jump, menu, charge and axis fields.
 */
using UnityEngine;
using MEC;

public class Input_Gameplay : MonoBehaviour
{
	private static Input_Gameplay I_G = null;
	public static Input_Gameplay instance { get { return I_G; } }
	
	/// <summary>
	/// GetButton is true on every frame the button is held; the Down and Up variants are true only
	/// on the frame of press or release.
	/// </summary>
	public bool CastButton()
	{
		return Input.GetButton ("Cast");
	}
	
	public bool CastButton_Down()
	{
		return Input.GetButtonDown ("Cast");
	}
	
	public bool CastButton_Up()
	{
		return Input.GetButtonUp ("Cast");
	}
	
	
	public bool JumpButton;
	public bool JumpButton_Up;
	public bool JumpButton_Down;
	
	public bool MenuButton;
	public bool MenuButton_Up;
	public bool MenuButton_Down;
	
	public bool ChargeButton;
	public bool ChargeButton_Up;
	public bool ChargeButton_Down;
	
	public Vector2 MoveAxis;
	public Vector3 LookAxis;

	void Awake()
	{
		I_G = this;
	}
}
