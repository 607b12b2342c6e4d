/*
 * Describes one camera move: target position and Euler angles, an easing speed and a duration,
 * where -1 means default speed and ending on arrival.
 */
using UnityEngine;

public class CameraWorkTask {
	public float posX {get;set;}
	public float posY {get;set;}
	public float posZ {get;set;}
	public float rotX {get;set;}
	public float rotY {get;set;}
	public float rotZ {get;set;}
	
	private float _speed = -1;
	public float speed {get{ return _speed; } set{ _speed = value; } }

	private float _duration = -1;
	public float duration {get{ return _duration; } set{ _duration = value; } }

	public CameraWorkTask(){
	}
}
