using UnityEngine;

public class LookTest : MonoBehaviour
{
    public Transform target;

    public Transform face;

    private Vector2 defaultPos;
    private Vector2 targetPos;

    // Start is called before the first frame update
    void Start()
    {
        defaultPos = face.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (target != null && face != null)
        {
            Vector2 pos = target.position - face.position;

            pos /= 20;

            pos.x = Mathf.Clamp(pos.x, -0.1f, 0.1f);
            pos.y = Mathf.Clamp(pos.y, -0.1f, 0.1f);

            targetPos = defaultPos + pos;

            face.localPosition = Vector2.Lerp(face.localPosition, targetPos, 0.1f);
        }
    }
}
