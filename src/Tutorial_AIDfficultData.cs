/*
 * Serializable tuning data pairing a probability with ignore durations for shoot, pass, follow and
 * rebound; shoot and pass times default to 2.
 */
using UnityEngine;
using System;

[Serializable]
public class Tutorial_AIDfficultData {
	
	public float shootIgnoreProbability;
	public float shootIgnoreTime = 2f;
	public float passIgnoreProbability;
	public float passIgnoreTime = 2f;
	public float followIgnoreProbability;
	public float followIgnoreTimeMin;
	public float followIgnoreTimeMax;
	public float reboundIgnoreProbability;
	public float reboundIgnoreTimeMin;
	public float reboundIgnoreTimeMax;
	
}
