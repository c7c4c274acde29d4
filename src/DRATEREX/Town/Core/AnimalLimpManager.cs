/*
 * Places an animal's limbs. SetSize moves the limb joints to the adult or the child layout, since a
 * child's body is shorter. SetPose turns the limbs (left arm, right arm, left leg, right leg, in
 * the order of the limbs list) to the angles of one of the settings listed for that pose; a pose
 * may list several settings, and variant -1 picks one of them at random.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class AnimalLimpManager : MonoBehaviour
    {
        public enum AnimalPose
        {
            Normal,
            Sit,
            Sleep
        }

        private const float POSE_TIME = 0.2f;

        [SerializeField] private List<Transform> limbs = new List<Transform>();
        [SerializeField] private List<Vector3> adultJoints = new List<Vector3>();
        [SerializeField] private List<Vector3> childJoints = new List<Vector3>();
        [SerializeField] private List<PoseSetting> poseSettings = new List<PoseSetting>();

        private AnimalPose currentPose = AnimalPose.Normal;

        public AnimalPose CurrentPose
        {
            get { return currentPose; }
        }

        public void SetSize(bool isChild)
        {
            List<Vector3> joints = isChild ? childJoints : adultJoints;
            for (int i = 0; i < limbs.Count && i < joints.Count; ++i)
            {
                limbs[i].localPosition = joints[i];
            }
        }

        public void SetPose(AnimalPose pose, int variant = -1)
        {
            currentPose = pose;

            List<PoseSetting> settings = poseSettings.FindAll(setting => setting.pose == pose);
            if (settings.Count == 0)
            {
                return;
            }
            if (variant < 0 || variant >= settings.Count)
            {
                variant = UnityEngine.Random.Range(0, settings.Count);
            }

            List<float> angles = settings[variant].limbAngles;
            for (int i = 0; i < limbs.Count && i < angles.Count; ++i)
            {
                limbs[i].DOKill();
                limbs[i].DOLocalRotate(new Vector3(0f, 0f, angles[i]), POSE_TIME);
            }
        }

        [Serializable]
        public class PoseSetting
        {
            public AnimalPose pose;
            public List<float> limbAngles = new List<float>();
        }
    }
}
