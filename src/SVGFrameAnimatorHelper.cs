/*
 * Plays one of several frame sequences on an SVG frame animator, then shows the first frame
 * again.
 */
using System;
using System.Collections;
using SVGImporter;
using UnityEngine;

public class SVGFrameAnimatorHelper : MonoBehaviour
{
    [Serializable]
    public class FrameSequence
    {
        public int[] frames = new int[0];
        public float frameTime = 0.1f;
    }

    [SerializeField] private SVGFrameAnimator frameAnimator;
    [SerializeField] private FrameSequence[] sequences = new FrameSequence[0];

    public void PlayIndex(int index)
    {
        // Cuts off a sequence still running, so two coroutines never set frameIndex at once; it
        // also stops any other coroutine on this component.
        StopAllCoroutines();
        StartCoroutine(PlaySequence(sequences[index]));
    }

    private IEnumerator PlaySequence(FrameSequence sequence)
    {
        foreach (int frame in sequence.frames)
        {
            frameAnimator.frameIndex = frame;
            yield return new WaitForSeconds(sequence.frameTime);
        }
        // Reached only when a sequence plays to its end; one cut off by PlayIndex leaves the frame
        // to the new sequence.
        frameAnimator.frameIndex = 0;
    }
}
