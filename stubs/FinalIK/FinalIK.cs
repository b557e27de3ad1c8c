// Stand-in for Final IK (RootMotion.FinalIK: FullBodyBipedIK, LookAtIK, IKEffector, FBIKChain,
// FullBodyBipedEffector, InteractionSystem, InteractionObject, InteractionTrigger): plain state, no
// solving; weights and targets are only held. The one real effect is kept minimal: an interaction
// parents its InteractionObject to the system's transform (the hand) and holds it there until
// ResumeAll lets it go. A trigger is in range within its range of the system's transform.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RootMotion.FinalIK
{
    public enum FullBodyBipedEffector
    {
        Body, LeftShoulder, RightShoulder, LeftThigh, RightThigh, LeftHand, RightHand, LeftFoot, RightFoot
    }

    [Serializable]
    public class IKEffector
    {
        public Transform target;
        public float positionWeight;
    }

    [Serializable]
    public class FBIKChain
    {
        public float pull = 1f;
        public float reach = 0.1f;
        public float push;
    }

    [Serializable]
    public class IKSolverFullBodyBiped
    {
        public IKEffector leftHandEffector = new IKEffector();
        public IKEffector rightHandEffector = new IKEffector();
        public FBIKChain leftArmChain = new FBIKChain();
        public FBIKChain rightArmChain = new FBIKChain();
    }

    public class FullBodyBipedIK : MonoBehaviour
    {
        public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped();
    }

    [Serializable]
    public class IKSolverLookAt
    {
        public Transform target;
        public float IKPositionWeight = 1f;
    }

    public class LookAtIK : MonoBehaviour
    {
        public IKSolverLookAt solver = new IKSolverLookAt();
    }

    public class InteractionObject : MonoBehaviour { }

    public class InteractionTrigger : MonoBehaviour
    {
        /// <summary>How near the interaction system's transform has to be.</summary>
        public float range = 2f;
        /// <summary>The effector its interaction starts, on the InteractionObject above it.</summary>
        public FullBodyBipedEffector effector = FullBodyBipedEffector.RightHand;
    }

    public class InteractionSystem : MonoBehaviour
    {
        public string targetTag = "";
        public List<InteractionTrigger> triggersInRange = new List<InteractionTrigger>();
        InteractionObject[] held = new InteractionObject[9];

        public bool StartInteraction(FullBodyBipedEffector effector, InteractionObject interactionObject, bool interrupt)
        {
            if (interactionObject == null) return false;
            if (held[(int)effector] != null && !interrupt) return false;
            held[(int)effector] = interactionObject;
            interactionObject.transform.SetParent(transform, true);
            // The object goes into the hand: a point beside the body, on the effector's side.
            interactionObject.transform.localPosition = new Vector3(effector == FullBodyBipedEffector.LeftHand ? -0.3f : 0.3f, 0.8f, 0.2f);
            interactionObject.transform.localRotation = Quaternion.identity;
            return true;
        }

        /// <summary>Lets go of every held object that still hangs on this transform.</summary>
        public void ResumeAll()
        {
            for (int i = 0; i < held.Length; i++)
            {
                if (held[i] != null && held[i].transform.parent == transform) held[i].transform.SetParent(null, true);
                held[i] = null;
            }
        }

        public int GetClosestTriggerIndex()
        {
            triggersInRange.Clear();
            int closest = -1;
            float closestDistance = float.MaxValue;
            foreach (var trigger in FindObjectsOfType<InteractionTrigger>())
            {
                if (!trigger.enabled) continue;
                float distance = Vector3.Distance(transform.position, trigger.transform.position);
                if (distance > trigger.range) continue;
                triggersInRange.Add(trigger);
                if (distance < closestDistance) { closestDistance = distance; closest = triggersInRange.Count - 1; }
            }
            return closest;
        }

        public bool TriggerInteraction(int index, bool interrupt)
        {
            if (index < 0 || index >= triggersInRange.Count || triggersInRange[index] == null) return false;
            var trigger = triggersInRange[index];
            return StartInteraction(trigger.effector, trigger.GetComponentInParent<InteractionObject>(), interrupt);
        }
    }
}
