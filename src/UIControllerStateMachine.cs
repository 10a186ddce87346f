/*
 * Keeps one last-seen normalized time per state hash. OnStateEnter resets it to 0, so the lookup
 * in OnStateUpdate always finds a key.
 */
using System.Collections.Generic;
using UnityEngine;

// Sends show/hide events to the Animator's GameObject.
// - Attach this to your Animator.
public class UIControllerStateMachine : StateMachineBehaviour
{
    Dictionary<int, float> normalizedTimes = new Dictionary<int, float>();

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        normalizedTimes[stateInfo.fullPathHash] = 0;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Fires only on the frame the time crosses 1. For example, going from 0.97 to 1.02 sends
        // the message once, and the next frame starts from the stored 1.02, so it does not repeat.
        if (normalizedTimes[stateInfo.fullPathHash] < 1F && stateInfo.normalizedTime >= 1F)
        {
            if (stateInfo.IsName("Show"))
                animator.SendMessage("OnShow");
            else if (stateInfo.IsName("Hide"))
                animator.SendMessage("OnHide");
        }

        normalizedTimes[stateInfo.fullPathHash] = stateInfo.normalizedTime;
    }
}
