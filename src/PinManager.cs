/*
 * Tracks the rack of pins. A coroutine polls every checkInterval and raises onHitAllPin once no
 * pin stands, firing only once until Reset. GetHitPinNum turns standing counts into pins knocked
 * per ball, remembering the first ball's count for the second.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.Events;

public class PinManager : MonoBehaviour {
	public List<Pin> pins;
	public float checkInterval = 0.1f;
	void Start () {
		StartCoroutine (CheckAllPinHit ());
	}
	int prevHitPinNum = 0;
	IEnumerator CheckAllPinHit(){
		while (true) {
			yield return new WaitForSeconds (checkInterval);
			if (!isEventCalled && GetRestPinNum()==0) {
				onHitAllPin.Invoke();
				isEventCalled = true;
			}
		}
	}
	public void Reset(){
		foreach (var pin in pins) {
			pin.gameObject.SetActive (true);
			pin.GetComponent<Resettable> ().Reset ();
		}
		prevHitPinNum = 0;
		isEventCalled = false;
	}
	public UnityEvent onHitAllPin;
	bool isEventCalled = false;
	public int GetRestPinNum(){
		return pins.Where(pin=>pin.IsStand()==true).Count();
	}
	//２回目の時に呼ばれる
	public void ClearHitPin(){
		foreach (var pin in pins) {
			//倒れてるなら
			if (!pin.IsStand()) {
				pin.gameObject.SetActive (false);
			}
		}
	}
	//残っているこまを「ヒットしたこま」とする
	public int GetHitPinNum(bool isFirstThrow){
		if (isFirstThrow) {
			//残っているこまを数え、そのこまを倒れたとする
			var restPinNum = GetRestPinNum();
			//残っているこまの数を記録する　残っているコマの数からこまを立てた回数を計算する
			int hitNum = 10 - restPinNum;
			prevHitPinNum = hitNum;
			return hitNum;
		}
		// The second ball counts only the pins it knocked down. Example: 3 down on the first ball
		// and 2 still standing gives 10 - 3 - 2 = 5.
		return 10 - prevHitPinNum - GetRestPinNum ();

	}
    //全てのこまに力を加える
    public void HitAllPin()
    {
        foreach(var pin in pins)
        {
            pin.GetComponent<Rigidbody>().AddForce(Vector3.forward);
        }
    }
}
