/*
 * Base of the blackboard tools (crayons and eraser). A tool takes up its data when it starts and
 * drops it when destroyed, and a tap on its collider (through its raycast receiver) enables it for
 * painting or cancels it again. enable is true while the tool is the one picked.
 */
using UnityEngine;
using ZenvoRix;

namespace DRATEREX.Town.Street
{
    [RequireComponent(typeof(DPRaycastReceiver))]
    public class BlackboardItem : MonoBehaviour
    {
        [SerializeField] private BlackboardItemTypeEnum blackboardItemType;
        [SerializeField] private Texture2D stamp;
        [SerializeField] private Color painterColor = Color.white;
        [SerializeField] private string soundName;

        protected bool enable;

        private DPRaycastReceiver receiver;

        public BlackboardItemTypeEnum BlackboardItemType
        {
            get { return blackboardItemType; }
        }

        public Texture2D Stamp
        {
            get { return stamp; }
        }

        public Color PainterColor
        {
            get { return painterColor; }
        }

        public string SoundName
        {
            get { return soundName; }
        }

        private void Awake()
        {
            receiver = GetComponent<DPRaycastReceiver>();
            receiver.OnTouchAndRelease += OnTap;
        }

        private void Start()
        {
            InitData();
        }

        private void OnDestroy()
        {
            receiver.OnTouchAndRelease -= OnTap;
            CleanData();
        }

        private void OnTap(DPRaycastHit hit)
        {
            if (enable)
            {
                Cancel();
            }
            else
            {
                Enable();
            }
        }

        public virtual void InitData()
        {
            enable = false;
        }

        public virtual void CleanData()
        {
        }

        public virtual void Enable()
        {
            enable = true;
        }

        public virtual void Cancel()
        {
            enable = false;
        }
    }
}
