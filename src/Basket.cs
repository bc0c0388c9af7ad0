/*
 * Drives one basket: it shows and hides the basket through Animator triggers, mirrors the hoop,
 * back panel and net for either side, and can move the basket every frame. ToggleSlide records the
 * current position as the anchor that the vertical and horizontal modes swing around, so it should
 * run before SetMovement picks those modes. Colliders are switched together with each slide or
 * burn, so a hidden basket has no active hoop, panel or detector colliders.
 */
using static App.Models.Environment;
using UnityEngine;

public class Basket : MonoBehaviour
{
    public GameObject net;
    public GameObject hoop;
    public GameObject backPanel;
    public bool isLocatedRight;
    public Collider2D ballDetectorCollider;
    
    private float mSpeed = 0.5f;

    private Animator mAnimator;
    private Vector3 mInitRightNetPos;
    private Vector3 mInitRightHoopPos;
    private Collider2D[] mHoopColliders;
    private Collider2D mBackCollider;

    private Vector3 mTargetPos;
    private Quaternion mTargetRot;
    
    private Vector3 mInitPos;

    private BasketMovement mMovementMode;

    private void Awake()
    {
        mAnimator = GetComponent<Animator>();
        mAnimator.SetBool("isRight", isLocatedRight);
        mInitRightNetPos = net.transform.localPosition;
        mInitRightHoopPos = hoop.transform.localPosition;
        mHoopColliders = hoop.GetComponents<Collider2D>();
        mBackCollider = backPanel.GetComponent<Collider2D>();
    }

    private void Start()
    {
        mTargetPos = new Vector3(transform.position.x, -1f, transform.position.z);
    }

    private void Update()
    {
        // Each mode refreshes its target and then steps toward it. MoveTowards and RotateTowards
        // land exactly on the target once it is within one step, which lets the exact equality
        // checks in the Set*Target methods detect arrival.
        switch (mMovementMode)
        {
            case BasketMovement.None:
                break;
            case BasketMovement.Vertical:
                SetVerticalTarget();
                var verticalStep = mSpeed * Time.deltaTime;
                transform.position = Vector3.MoveTowards(transform.position, mTargetPos, verticalStep);
                break;
            case BasketMovement.Horizontal:
                SetHorizontalTarget();
                var horizontalStep = mSpeed * Time.deltaTime;
                transform.position = Vector3.MoveTowards(transform.position, mTargetPos, horizontalStep);
                break;
            case BasketMovement.Rotation:
                SetRotationTarget();
                var rotationSpeed = 50f;
                var rotationStep = rotationSpeed * Time.deltaTime;
                transform.localRotation = Quaternion.RotateTowards(transform.localRotation, mTargetRot, rotationStep);
                break;
        }
    }
    
    public void Burn()
    {
        SetActiveColliders(false);
        mAnimator.SetTrigger("Burn");
    }

    public void ToggleSlide(bool display)
    {
        ToggleSlide(display, false);
    }
    
    /// <summary>
    /// Takes the current position as the movement anchor and switches the colliders at once, then
    /// fires the slide trigger either now or 0.25 seconds later.
    /// </summary>
    public void ToggleSlide(bool display, bool isDelay)
    {
        mInitPos = transform.position;

        if (display)
        {
            SetActiveColliders(true);
            if (isDelay)
            {
                // Invoke looks the method up by its string name, so renaming DisplayBasket or
                // DismissBasket breaks these calls without a compile error.
                Invoke("DisplayBasket", .25f);
            }
            else
            {
                DisplayBasket();
            }
        }
        else
        {
            SetActiveColliders(false);
            if (isDelay)
            {
                Invoke("DismissBasket", .25f);
            }
            else
            {
                DismissBasket();
            }
        }
    }

    public void SlideOut()
    {
        SetActiveColliders(false);
        Invoke("DismissBasket", 1f);
    }

    /// <summary>
    /// Always works from the positions captured in Awake, so repeated calls never accumulate: true
    /// restores that layout, and false negates the x of the hoop and net positions and flips the
    /// hoop and back panel horizontally.
    /// </summary>
    public void ToggleSide(bool right)
    {
        hoop.transform.localScale = new Vector3(right ? 1f : -1f, 1f, 1f);
        backPanel.transform.localScale = new Vector3(right ? 1f : -1f, 1f, 1f);
        net.transform.localPosition = new Vector3(right ? mInitRightNetPos.x : - mInitRightNetPos.x, mInitRightNetPos.y, mInitRightNetPos.z);
        hoop.transform.localPosition = new Vector3(right ? mInitRightHoopPos.x : - mInitRightHoopPos.x, mInitRightHoopPos.y, mInitRightHoopPos.z);
    }

    public void SetMovement(BasketMovement movement)
    {
        mMovementMode = movement;
    }
    
    /// <summary>
    /// Swings between the anchor height and a random point 0.5 to 1 unit below it. For example,
    /// anchor y 2 with a roll of 0.7 targets y 1.3, which takes 1.4 seconds at speed 0.5.
    /// </summary>
    private void SetVerticalTarget()
    {
        if (transform.position.y == mInitPos.y)
        {
            mTargetPos = new Vector3(transform.position.x, mInitPos.y - Random.Range(0.5f, 1f));
        }
        else if (transform.position.y == mTargetPos.y)
        {
            mTargetPos = new Vector3(transform.position.x, mInitPos.y);
        }
    }

    /// <summary>
    /// Uses a fixed offset 0.15 units left of the anchor, which takes 0.3 seconds each way.
    /// </summary>
    private void SetHorizontalTarget()
    {
        if (transform.position.x == mInitPos.x)
        {
            mTargetPos = new Vector3(mInitPos.x - 0.15f, transform.position.y);
        }
        else if (transform.position.x == mTargetPos.x)
        {
            mTargetPos = new Vector3(mInitPos.x, transform.position.y);
        }
    }

    /// <summary>
    /// Swings from upright to a random tilt between -45 and 45 degrees and back again.
    /// </summary>
    private void SetRotationTarget()
    {
        if (transform.localRotation == Quaternion.identity)
        {
            mTargetRot = Quaternion.Euler(new Vector3(0f, 0f, Random.Range(-45f, 45f)));
        }
        else if (transform.localRotation == mTargetRot)
        {
            mTargetRot = Quaternion.identity;
        }
    }
    
    private void DisplayBasket()
    {
        mAnimator.SetTrigger("SlideIn");
    }

    private void DismissBasket()
    {
        mAnimator.SetTrigger("SlideOut");
    }
    
    /// <summary>
    /// The back panel collider stands in for the whole set: if it already has the requested state,
    /// the hoop and detector colliders are left as they are.
    /// </summary>
    private void SetActiveColliders(bool value)
    {
        if (mBackCollider.enabled == value)
        {
            return;
        }
        for (var i = 0; i < mHoopColliders.Length; i++)
        {
            mHoopColliders[i].enabled = value;
        }

        ballDetectorCollider.enabled = value;
        mBackCollider.enabled = value;
    }
}
