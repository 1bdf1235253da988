using UnityEngine;

/// <summary>
/// Spins a set of transforms around Y with swipe momentum. Each frame reads the first touch inside
/// the central screen area, or the mouse in the editor, and compares it with last frame's position.
/// Horizontal movement changes speed by addSpeed in the swipe direction, up to maxSpeed. When the
/// finger is lifted or still, speed decays toward minSpeed in the last direction, so the objects
/// keep turning slowly. The angle builds up in currentVec.y and is applied negated.
/// </summary>
public class MainSceneRotation : MonoBehaviour
{

    [SerializeField]
    private Transform[] rotationObj;

    private bool isTouch = false;
    private float speed = 0f;
    private Vector2 pos;
    private Vector2 lastPos;
    [SerializeField]
    private float maxSpeed = 300f;
    [SerializeField]
    private float minSpeed = 5f;
    [SerializeField]
    private float addSpeed = 0.5f;
    [SerializeField]
    private float subtractSpeed = 0.5f;

    /// <summary>
    /// The objects start at a Euler Y of 43 degrees.
    /// </summary>
    private Vector3 currentVec = new Vector3(0f, -43f, 0f);

    private int dir = 1; //1顺时针,-1逆时针

    //定义手指有效滑动区域比例
    private float minX = 0.25f;
    private float maxX = 0.75f;
    private float minY = 0.25f;
    private float maxY = 0.75f;

    void Start()
    {



    }

    // Update is called once per frame
    void Update()
    {
        SetCarageCamView(Time.deltaTime);
    }


    public void SetCarageCamView(float deltaTime)
    {
        if (Input.touchCount > 0)
        {
            if (IsInArea(Input.GetTouch(0).position))
            {

                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    lastPos = pos = Input.GetTouch(0).position;
                    isTouch = true;

                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    pos = Input.GetTouch(0).position;
                    isTouch = false;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    pos = Input.GetTouch(0).position;
                }

            }
        }
        if (Application.isEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                lastPos = pos = Input.mousePosition;
                isTouch = true;
            }
            if (Input.GetMouseButtonUp(0))
            {
                pos = Input.mousePosition;
                isTouch = false;
            }
            // A held mouse outside the area leaves pos unchanged, so the delta is zero and speed
            // decays.
            if (isTouch && IsInArea(Input.mousePosition))
            {
                pos = Input.mousePosition;
            }
        }

        if ((pos - lastPos) != Vector2.zero || isTouch)
        {
            if ((pos.x - lastPos.x) > 0)
            {
                dir = 1;
                // Changes are per frame, not scaled by time: 0.5 per frame, with speed limited to
                // ±300.
                speed = Mathf.Clamp(speed + addSpeed, -maxSpeed, maxSpeed);
            }
            else if ((pos.x - lastPos.x) < 0)
            {
                dir = -1;
                speed = Mathf.Clamp(speed - addSpeed, -maxSpeed, maxSpeed);
            }
        }

        if (!isTouch || (pos - lastPos) == Vector2.zero)
        {
            if (dir == 1)
            {
                // Clockwise decay floors at minSpeed, so a speed of 100 drops by 0.5 a frame to 5
                // and stays there, and a smaller value jumps to 5.
                speed = Mathf.Clamp(speed - subtractSpeed, minSpeed, maxSpeed);
            }
            else if (dir == -1)
            {
                // This mirrors the clockwise case, holding the speed between -maxSpeed and
                // -minSpeed.
                speed = Mathf.Clamp(speed + subtractSpeed, -maxSpeed, -minSpeed);
            }

        }

        currentVec.y += speed * deltaTime;
        // The C# remainder keeps the sign, so the angle stays between -360 and 360.
        currentVec.y = currentVec.y % 360;
        for (int i = 0; i < rotationObj.Length; i++)
        {
            rotationObj[i].localRotation = Quaternion.Euler(new Vector3(0, -currentVec.y, 0));
        }
        // Next frame's delta then covers only that frame's movement.
        lastPos = pos;


    }
    private bool IsInArea(Vector3 vec)
    {
        if (vec.x > Screen.width * minX && vec.x < Screen.width * maxX && vec.y > Screen.height * minY && vec.y < Screen.height * maxY)
        {
            return true;
        }
        return false;
    }
}
