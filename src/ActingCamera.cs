/*
 * Drives scripted moves on copies of this object's child cameras. Awake clones each child camera
 * and disables the original, and MoveTo, LookAt and Zoom start one coroutine per clone. Each
 * coroutine adds one to a shared act counter and subtracts one when it finishes. When the counter
 * returns to zero the component destroys itself. OnDestroy then re-enables the child cameras and
 * destroys the clones, so the copies exist only while acts are running.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using EffectUtilitys;
using VectorUtility;

public class ActingCamera : BaseMonoBehaviour {
	int m_actCount;
	List<Camera> m_cameraList = new List<Camera>();

	public override void Awake() {
		base.Awake();
		var cameras = GetComponentsInChildren<Camera>();
		foreach (var camera in cameras) {
			// Instantiate with no parent places the clone outside this hierarchy, so the
			// GetComponentsInChildren call in OnDestroy finds only the originals.
			var cloneCamera = UnityEngine.Object.Instantiate(camera) as Camera; 
			m_cameraList.Add(cloneCamera);
			camera.enabled = false;
		}
	}

	public void MoveTo(UnityEngine.Vector3 position, float wait) {
		MoveTo(position, 0, wait);
	}

	public void MoveTo(UnityEngine.Vector3 position, float duration, float wait) {
		foreach(var camera in m_cameraList){
			StartCoroutine(MoveToCoroutine(camera, position, duration, wait));
		}
	}

	public void LookAt(UnityEngine.Vector3 position, float duration, float wait) {
		foreach(var camera in m_cameraList){
			StartCoroutine(LookAtCoroutine(camera, position, duration, wait));
		}
	}

	public void Zoom(float rate, float duration, float wait) {
		foreach(var camera in m_cameraList){
			StartCoroutine(ZoomCoroutine(camera, rate, duration, wait));
		}
	}

	IEnumerator MoveToCoroutine(Camera camera, Vector3 targetPosition, float duration, float wait) {
		// StartCoroutine runs the body up to its first yield at once, so every act started in one
		// call is counted before any of them can end.
		m_actCount++;
		Transform cameraTran = camera.transform;
		Vector3 flom = cameraTran.position;
		yield return EffectUtility.SmoothTimer((float val)=>{
			cameraTran.position = Vector3.Slerp(flom, targetPosition, val);
		}, duration);
		yield return new WaitForSeconds(duration + wait);
		EndAct();
	}

	IEnumerator LookAtCoroutine(Camera camera, Vector3 targetRotation, float duration, float wait) {
		m_actCount++;
		Transform cameraTran = camera.transform;
		Quaternion flom = cameraTran.rotation;
		// The rotation aims from the camera's position at the start toward the given point, so the
		// argument is a point to look at, not an angle.
		Quaternion to = Quaternion.LookRotation( targetRotation - cameraTran.position );
		yield return EffectUtility.SmoothTimer((float val)=>{
			cameraTran.rotation = flom.LerpTo(to, val);
		}, duration);
		yield return new WaitForSeconds(duration + wait);
		EndAct();
	}

	IEnumerator ZoomCoroutine(Camera camera, float rate, float duration, float wait) {
		m_actCount++;
		float baseFov = camera.fieldOfView;
		float flom = baseFov;
		// Dividing the field of view by the rate zooms in for rates above 1: a 60-degree view with
		// rate 2 narrows to 30.
		float to = baseFov / rate;
		yield return EffectUtility.SmoothTimer((float val)=>{
			camera.fieldOfView = Mathf.Lerp(flom, to, val);
		}, duration);

		yield return new WaitForSeconds(duration + wait);
		EndAct();
	}

	void EndAct() {
		m_actCount--;
		if(m_actCount == 0){
			// Destroys only this component, which triggers OnDestroy to restore the original
			// cameras and remove the clones.
			Destroy(this);
		}
	}

	public override void OnDestroy() {
		base.OnDestroy();
		var cameras = GetComponentsInChildren<Camera>();
		foreach (var camera in cameras) {
			camera.enabled = true;
		}
		m_cameraList.ForEach((Camera e)=>{Destroy(e.gameObject);});
		m_cameraList.Clear();
		m_cameraList = null;
	}
}
