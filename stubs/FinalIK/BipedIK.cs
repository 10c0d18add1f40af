// Stand-in for Final IK's BipedIK (plug-in not available here): the hand solvers keep the weight and target the code sets; nothing is solved.
using System;
using UnityEngine;

namespace RootMotion.FinalIK
{
	public class BipedIK : MonoBehaviour
	{
		public BipedIKSolvers solvers = new BipedIKSolvers();
	}

	[Serializable]
	public class BipedIKSolvers
	{
		public IKSolverLimb leftHand = new IKSolverLimb();
		public IKSolverLimb rightHand = new IKSolverLimb();
	}

	[Serializable]
	public class IKSolverLimb
	{
		public Vector3 IKPosition;
		public float IKPositionWeight;
	}
}
