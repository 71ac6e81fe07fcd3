/*
 * Lets the pointer drag items, boxes, tools and pages, moving either the object or its parent
 * toward the pointer every frame, and rotates the held object from input actions or the mouse
 * wheel. Drag start records a return pose, changes the object's layer and lowers its z by 1. Drag
 * end restores both and runs cleanup for each object type. If trigger contacts flagged a bad spot,
 * the object snaps back to the recorded pose after a short delay. A shared shadow sprite from
 * RunManager follows the held object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using NaughtyAttributes;
using Spine.Unity;
using UnityEngine.InputSystem.OnScreen;

public class ObjectMovement : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    


    [Foldout("Variables")]
    public float Speed;
    [Foldout("ItemTypes")]
    public bool isOrderItem;
    [Foldout("ItemTypes")]
    public bool isBox;
    [Foldout("ItemTypes")]
    public bool isUtilityKnife;
    [Foldout("ItemTypes")]
    public bool isDuctTapeMachine;
    [Foldout("ItemTypes")]
    public bool isOrderPage;
    [Foldout("ItemTypes")]
    public bool isBarcodeReader;
    public bool canGoInBox;
    /// <summary>
    /// True from OnBeginDrag to OnEndDrag; it gates Movement, Rotate and ResetRotation, and the
    /// barcode reader checks it on its parent.
    /// </summary>
    public bool inHand;
    /// <summary>
    /// Stays false until the first OnDrag of a drag; while it is false, OnDrag captures the
    /// pointer-to-object offset so the grab point stays under the cursor.
    /// </summary>
    public bool mouseDrag;

    public bool canMove;
    /// <summary>
    /// Set on drag start and cleared 0.15 s after the drop by newlyDroppedFunc.
    /// </summary>
    public bool newlyGrabbed;

    /// <summary>
    /// Set and cleared by trigger contacts; OnEndDrag reads it to decide whether to snap back.
    /// </summary>
    public bool needToResetPos;
    /// <summary>
    /// When true, drags move transform.parent while rotation still applies to this transform.
    /// </summary>
    public bool needToMoveParent;

    /// <summary>
    /// While a box is dragged these go to the SelectedItem layer; on drop they return to Default.
    /// </summary>
    public GameObject[] colliderControls;
    public bool isLowerLayerItem;
    /// <summary>
    /// Last wheel value written by the MouseWheel action; Update turns its sign into a rotation
    /// direction.
    /// </summary>
    public float mouseScrollY;
    private bool mouseWheeling;

    Vector3 curPosition;
    Vector3 offset;
    /// <summary>
    /// Return pose set in Start, on drag start or by setOrigin; resetPosition writes it back.
    /// </summary>
    Vector3 lastPos;
    Quaternion lastRot;

    /// <summary>
    /// World units per second for MoveTowards; at 60 fps that is about 8.3 units per frame, so the
    /// object follows the pointer almost at once.
    /// </summary>
    private float moveSpeed = 500f;

    bool isRotating;
    public bool canRotate;
    bool isRotatingClockWise;
    private float rotationSpeed = 300f;
    /// <summary>
    /// Degrees per second used while the wheel is turning; baseRotationSpeed is restored once the
    /// wheel value reads 0.
    /// </summary>
    private float wheelRotationSpeed = 2000f;
    private float baseRotationSpeed = 300f;


    PlayerControls inputActions;
    int layerIndex;

    private void OnEnable()
    {
        // A new PlayerControls is made on every enable and the handlers below are attached to it;
        // OnDisable only disables its Player map.
        inputActions = new PlayerControls();
        inputActions.Player.Enable();

        inputActions.Player.Rotate.started += ctx => StartRotatingClockwise();
        inputActions.Player.Rotate.canceled += ctx => StopRotating();

        inputActions.Player.ReverseRotate.started += ctx => StartRotatingCounterClockwise();
        inputActions.Player.ReverseRotate.canceled += ctx => StopRotating();

        inputActions.Player.ResetRotation.performed += ctx => ResetRotation();
        // The raw wheel value is stored and kept until the action performs again.
        inputActions.Player.MouseWheel.performed += x => mouseScrollY = x.ReadValue<float>();
    }

    private void OnDisable()
    {
        inputActions.Player.Disable();
    }
    /// <summary>
    /// True while a box stays inside a ConveyorAreaBarrier trigger; it stops the snap-back of boxes
    /// on drop.
    /// </summary>
    bool boxInConveyor;
    
    void Start()
    {
        // Cached Default layer, restored on drop.
        layerIndex = LayerMask.NameToLayer("Default");
        
        // Objects that move their parent store the parent's position, matching what resetPosition
        // writes back.
        if (needToMoveParent)
            lastPos = transform.parent.position;
        else
            lastPos = transform.position;
            
        lastRot = transform.rotation;

    }

    

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (canMove)
        {
            // Grabs are ignored while time is paused: no sound plays and inHand stays false.
            if (Time.timeScale == 0)
            {
                return;
            }
            int clickSfx = UnityEngine.Random.Range(0, SoundManager.instance.picknDropSfx.Length);
            SoundManager.instance.PlaySound(SoundManager.instance.picknDropSfx[clickSfx]);
            newlyGrabbed = true;

            gameObject.layer = LayerMask.NameToLayer("SelectedItem");
            
            // Boxes and order pages get no shadow; other objects copy sprite, sorting order and
            // flip into the shared shadow.
            if(!isBox && !isOrderPage)
            {
                RunManager.instance.shadow.SetActive(true);
                RunManager.instance.shadow.GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;
                RunManager.instance.shadow.GetComponent<SpriteRenderer>().sortingOrder = GetComponent<SpriteRenderer>().sortingOrder;
                RunManager.instance.shadow.GetComponent<SpriteRenderer>().flipX = GetComponent<SpriteRenderer>().flipX;
            }
            if (isBox)
            {
                RunManager.instance.cursorController.holdingItem();
                
                if (GetComponent<BoxController>().hasCat)
                {
                    int catSfx = UnityEngine.Random.Range(9, 12);
                    SoundManager.instance.PlaySound(SoundManager.instance.UiSfsx[catSfx]);
                }

                // A box grabbed in the truck area becomes a trigger; newlyDroppedFunc turns that
                // off 0.15 s after the drop.
                if (GetComponent<BoxController>().inTruckArea)
                {
                    GetComponent<Collider2D>().isTrigger = true;
                }
            }

            inHand = true;
            // An item box taken from the conveyor returns to a fixed reset point rather than to
            // where it was grabbed.
            if (isBox && GetComponent<BoxController>().inConveyor && GetComponent<BoxController>().isItemBox)
            {
                lastPos = RunManager.instance.orders.itemBoxResetFromConveyor.position; //set first location
                lastRot = RunManager.instance.orders.itemBoxResetFromConveyor.rotation;

            }
            else if (needToMoveParent)
            {
                lastPos = transform.parent.position; //set first location
                lastRot = transform.rotation;

            }
            else
            {
                lastPos = transform.position; //set first location
                lastRot = transform.rotation;
            }

            // Velocities are zeroed so physics does not carry the object away from the pointer.
            GetComponent<Rigidbody2D>().angularVelocity = 0f;
            GetComponent<Rigidbody2D>().linearVelocity = Vector2.zero;


           

            //only items
            if (gameObject.tag == "Item")
            {


                // Held items go to the Default layer instead of SelectedItem and become triggers;
                // an item already in a box remembers that box so resetPosition can put it back.
                gameObject.layer = layerIndex;
                GetComponent<Collider2D>().isTrigger = true;
                GetComponent<GeneralItemController>().inHandForBoxControl = true;
                if (GetComponent<GeneralItemController>().inBox)
                {
                    forToBoxResetControl = transform.parent.GetComponent<BoxInsidesController>();
                    GetComponent<GeneralItemController>().canResetToBox = true;
                }





                CursorController cursor = RunManager.instance.cursorController;

                // Each newly clicked item lowers the shared delta by 0.00001, so successive items
                // get z values of -1.00001, -1.00002 and so on, and each newer item ends up with a
                // lower z than the last.
                if (cursor.lastClickedItem == null || cursor.lastClickedItem != this.gameObject)
                {
                    cursor.lastClickedItem = this.gameObject;
                    cursor.lastClickedDelta -= 0.00001f;
                    float z = -1f + cursor.lastClickedDelta;
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
                }
            }
            // Lowers z by 1 while held; OnEndDrag adds the 1 back, so the two steps must stay
            // paired.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 1);
        }
    }



    public void OnDrag(PointerEventData eventData)
    {   

        if (canMove)
        {
            if (Time.timeScale == 0)
            {
                return;
            }
            if (isBox)
            {
                BoxController bc = gameObject.GetComponent<BoxController>();
                // Runs on every drag event: box colliders stay on SelectedItem, lids are disabled
                // and item interaction is turned off.
                for (int i = 0; i < colliderControls.Length; i++)//close colliders of box
                {
                    colliderControls[i].layer = LayerMask.NameToLayer("SelectedItem");
                }
                bc.disableLids();
                bc.ItemInteractionControl(false);

                // In the truck area, vertical velocity and gravity are zeroed while the box is
                // dragged; the drop sets gravityScale back to 3.
                if (bc.inTruckArea)
                {
                    bc.rb.linearVelocity = new Vector2(bc.rb.linearVelocity.x, 0);
                    bc.rb.gravityScale = 0f;
                }
            }
            else if (isUtilityKnife)
            {
                gameObject.GetComponentInChildren<UtilityKnife>().enableCutables();
            }
            else if (isDuctTapeMachine)
            {
                gameObject.GetComponentInChildren<DuctTapeMachine>().enablePoints();
            }
            else if (isOrderPage)
            {
                gameObject.GetComponent<OrderPage>().PaperPin.SetActive(false);
            }

            // The offset is captured once per drag, at the object's own z; curPosition keeps that
            // z, so Movement only moves the object in x and y.
            if (needToMoveParent)
            {
                Vector3 objPos = transform.parent.position;
                Vector3 mousePos = new Vector3(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y, objPos.z);
                if (!mouseDrag)
                {
                    offset = transform.parent.position - Camera.main.ScreenToWorldPoint(new Vector3(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y, objPos.z));
                }
                curPosition = Camera.main.ScreenToWorldPoint(mousePos) + offset;
                curPosition.z = objPos.z;

                mouseDrag = true;
            }
            else
            {
                Vector3 objPos = transform.position;
                Vector3 mousePos = new Vector3(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y, objPos.z);
                if (!mouseDrag)
                {
                    offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y, objPos.z));
                }
                curPosition = Camera.main.ScreenToWorldPoint(mousePos) + offset;
                curPosition.z = objPos.z;
                mouseDrag = true;
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (canMove)
        {
            // Cleared before the pause check so the next drag always recomputes the offset. A drag
            // that began before the pause still drops.
            mouseDrag = false;
            if (Time.timeScale == 0 && !inHand)
            {
                return;
            }
            RunManager.instance.shadow.SetActive(false);
            int clickSfx = UnityEngine.Random.Range(0, SoundManager.instance.picknDropSfx.Length);
            SoundManager.instance.PlaySound(SoundManager.instance.picknDropSfx[clickSfx]);
            inHand = false;

            // Clears newlyGrabbed after 0.15 s.
            StartCoroutine(newlyDroppedFunc());

            if (isBox)
            {
                BoxController bc = gameObject.GetComponent<BoxController>();
                bc.enableLids();
                for (int i = 0; i < colliderControls.Length; i++)
                {
                    colliderControls[i].layer = LayerMask.NameToLayer("Default");
                }
                bc.ItemInteractionControl(true);

                RunManager.instance.cursorController.baseStatus();

                // A box dropped on the conveyor cancels any pending snap-back.
                if (bc.inConveyor)
                {
                    needToResetPos = false;
                   
                }
                if (bc.inTruckArea)
                {
                    bc.rb.gravityScale = 3f;
                }
            }
            else if (isUtilityKnife)
            {
                gameObject.GetComponentInChildren<UtilityKnife>().disableCutables();
            }
            else if (isDuctTapeMachine)
            {
                gameObject.GetComponentInChildren<DuctTapeMachine>().disablePoints();
            }
            else if (gameObject.tag == "Item")
            {
                StartCoroutine(GetComponent<GeneralItemController>().itemStatusControl());
            }
            else if(isOrderPage)
            {
                // needToOpenPin is set by OnTriggerStay2D while the page overlaps the cork board.
                if(gameObject.GetComponentInChildren<OrderPage>().needToOpenPin)
                {
                    SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[3]);
                    gameObject.GetComponentInChildren<OrderPage>().PaperPin.SetActive(true);
                }
                
            }
            else if(isBarcodeReader)
            {
                GetComponentInChildren<BarcodeReaderController>().orderIds.Clear();
            }

            gameObject.layer = layerIndex;
            // Undoes the z offset from OnBeginDrag.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + 1);

            // Non-boxes always snap back when flagged; boxes snap back only when they are not
            // inside the conveyor barrier.
            if (needToResetPos)
            {

                if (!isBox)
                {
                    StartCoroutine(cantPut());
                }
                else
                {
                    if (!boxInConveyor)
                    {
                        StartCoroutine(cantPut());
                    }
                }
            }
        }
    }

    public IEnumerator cantPut()
    {
        // The 0.155 s wait ends just after newlyDroppedFunc's 0.15 s wait.
        yield return new WaitForSeconds(0.155f);
        resetPosition();

        if (RunManager.instance.cursorController.toolTip.activeSelf)
            RunManager.instance.cursorController.toolTip.SetActive(false);
    }

    // Method to reset rotation
    public void ResetRotation()
    {
        if (inHand && Time.timeScale != 0)
        {
            // The actual turn is done by HandleRotationReset, which Update calls only when
            // canRotate is true.
            isResettingRotation = true;  // Start resetting the rotation
        }
    }

    // Start rotating clockwise
    private void StartRotatingClockwise()
    {
        isRotating = true;
        isRotatingClockWise = true;
    }

    // Start rotating counter-clockwise
    private void StartRotatingCounterClockwise()
    {
        isRotating = true;
        isRotatingClockWise = false;
    }

    // Stop rotating
    private void StopRotating()
    {
        isRotating = false;
        isRotatingClockWise = true;  // Reset direction
    }

    public IEnumerator newlyDroppedFunc()
    {
        yield return new WaitForSeconds(.15f);
        newlyGrabbed = false;
        if (isBox && this.GetComponent<BoxController>().inTruckArea)
        {
            this.GetComponent<Collider2D>().isTrigger = false;
        }
    }

    void Update()
    {
        // Movement runs every frame, while wheel handling, rotation and rotation reset run only
        // when canRotate is true.
        Movement();
        if (canRotate)
        {
            // A positive wheel value turns clockwise at wheel speed and a negative one
            // counter-clockwise. Rotation stops only when the value reads 0 after wheel rotation,
            // so key-driven rotation is left alone.
            if (mouseScrollY > 0)
            {
                rotationSpeed = wheelRotationSpeed;
                mouseWheeling = true;
                StartRotatingClockwise();
            }
            else if (mouseScrollY < 0)
            {
                rotationSpeed = wheelRotationSpeed;
                mouseWheeling = true;
                StartRotatingCounterClockwise();
            }
            else if (mouseScrollY == 0 && mouseWheeling)
            {
                rotationSpeed = baseRotationSpeed;
                mouseWheeling = false;
                StopRotating();
            }
            Rotate();
            HandleRotationReset();
        }

    }

    bool isResettingRotation = false;

    private void HandleRotationReset()
    {
        if (isResettingRotation)
        {
            // Smoothly reset the rotation to (0, 0, 0) using a quaternion
            Quaternion targetRotation = Quaternion.Euler(0, 0, 0);
            // With t = deltaTime × 15, about a quarter of the remaining angle is covered per frame
            // at 60 fps; the rotation snaps to zero once it is under 0.5 degrees.
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime*15);

            // Stop resetting when close to the target rotation
            if (Quaternion.Angle(transform.rotation, targetRotation) < 0.5f)
            {
                transform.rotation = targetRotation;
                isResettingRotation = false;
            }
        }
    }




    #region Control Movement
    private void Movement()
    {
        if (inHand)
        {
            if (needToMoveParent)
            {
                transform.parent.position = Vector3.MoveTowards(transform.parent.position, curPosition, Time.deltaTime *moveSpeed);
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, curPosition, Time.deltaTime*moveSpeed);
            }
            // The shadow sits 0.1 to the right, 0.1 down and 0.1 higher on z, and copies the
            // rotation.
            RunManager.instance.shadow.transform.position = new Vector3(transform.position.x + 0.1f, transform.position.y - 0.1f, transform.position.z + 0.1f);
            RunManager.instance.shadow.transform.rotation = transform.rotation;
        }

    }
    private void Rotate()
    {
        if (inHand && isRotating)
        {
            if (isRotatingClockWise == true)
            {
                // Clockwise uses a negative z angle; at 300 degrees per second and 60 fps that is
                // 5 degrees per frame.
                transform.Rotate(new Vector3(0, 0, rotationSpeed * -1 * Time.deltaTime));
            }
            else
            {
                transform.Rotate(new Vector3(0, 0, rotationSpeed * Time.deltaTime));
            }
        }
    }
    #endregion

    public void resetPosition()
    {
        // An item taken out of a box is placed back into that same box with inHandForBoxControl
        // true during the call, and the stored box reference is cleared. Other objects only get
        // their pose restored.
        if(gameObject.tag=="Item" && GetComponent<GeneralItemController>().canResetToBox)
        {
            GetComponent<Collider2D>().isTrigger = true;
            GetComponent<GeneralItemController>().inHandForBoxControl = true;
            transform.position = lastPos;
            transform.rotation = lastRot;
            needToResetPos = false;
            forToBoxResetControl.putItemInside(gameObject);
            forToBoxResetControl = null;
            GetComponent<GeneralItemController>().inHandForBoxControl = false;
        }
        else
        {
            Debug.Log(gameObject.name);
            if (needToMoveParent)
            {
                // The parent gets the position, but the rotation goes to this transform.
                transform.parent.position = lastPos;
                transform.rotation = lastRot;
            }
            else
            {

                transform.position = lastPos;
                transform.rotation = lastRot;
            }
            needToResetPos = false;
        }
    }
    public void setOrigin()
    {
        // Always records this transform's own position, even for objects that move their parent.
        lastPos = transform.position;
        lastRot = transform.rotation;
    }

    public void resetZAxis()
    {
        // Raises z by 0.01 each call.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + .01f);
    }

    /// <summary>
    /// Set on drag start when an item is in a box, then used and cleared by resetPosition.
    /// </summary>
    public BoxInsidesController forToBoxResetControl;


    private void OnTriggerStay2D(Collider2D collision)
    {
        GameObject collisionObj = collision.gameObject;
        if ((gameObject.tag == "Item") && collisionObj.GetComponent<BoxInsidesController>()!=null && inHand)
        {
            // An item that is only partly inside a box is flagged for reset, drawn at alpha 0.3
            // and loses its shadow. Once fully inside it turns opaque again, unless its
            // GeneralItemController still flags a reset.
            if (!collisionObj.GetComponent<BoxInsidesController>().IsFullyInside(gameObject.GetComponent<Collider2D>()))
            {
                needToResetPos = true;
                SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
                Color c = sr.color;
                if (inHand)
                {
                    RunManager.instance.shadow.SetActive(false);
                }
                c.a = 0.3f;
                sr.color = c;

            }
            else
            {
                if (!gameObject.GetComponent<GeneralItemController>().needToResetPos)
                {
                    needToResetPos = false;
                    SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
                    Color c = sr.color;
                    if (inHand)
                    {
                        RunManager.instance.shadow.SetActive(true);
                    }
                    c.a = 1f;
                    sr.color = c;
                }

            }
        }
        // These tag checks run whether or not the object is held. Boxes on the conveyor are never
        // flagged by the out-of-scene collider.
        if (collisionObj.tag == "OutofSceneCollider")
        {
            if (isBox && GetComponent<BoxController>().inConveyor) //if it is box trucking still stay
            {
                return;
            }

            needToResetPos = true;
        }
        else if(collisionObj.tag == "CorkBoard")
        {
            // An order page over the cork board arms its pin instead of flagging a reset.
            if(isOrderPage)
            {
                gameObject.GetComponent<OrderPage>().needToOpenPin = true;
                return;
            }
            needToResetPos = true;
        }
        else if (collisionObj.tag == "OutOfDeskBarrier")
        {
            // The desk barrier flags only boxes, order items and lower-layer items.
            if (isBox || isOrderItem || isLowerLayerItem)
            {
                needToResetPos = true;
            }
        }
        else if (collisionObj.tag == "ConveyorAreaBarrier")
        {
            // The conveyor barrier flags non-boxes, while boxes only mark boxInConveyor.
            if (!isBox)
            {
                needToResetPos = true;
            }
            else
            {
                boxInConveyor = true;
            }
        }

    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        GameObject collisionObj = collision.gameObject;


        // Leaving a box's insides restores full opacity and clears the reset flag.
        if ((gameObject.tag == "Item") && collisionObj.GetComponent<BoxInsidesController>() != null)
        {
            needToResetPos = false;
            SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
            if (inHand)
            {
                RunManager.instance.shadow.SetActive(true);
            }
            Color c = sr.color;
            c.a = 1f;
            sr.color = c;

        }
        // Leaving each tracked trigger clears the flag; OnTriggerStay2D sets it again on later
        // physics steps for any contact that still applies.
        if (collisionObj.tag == "OutofSceneCollider")
        {
            needToResetPos = false;
        }
        else if (collisionObj.tag == "CorkBoard")
        {
            needToResetPos = false;
            if (isOrderPage)
            {
                gameObject.GetComponent<OrderPage>().needToOpenPin = false;
            }
        }
        else if(collisionObj.tag == "OutOfDeskBarrier")
        {
            needToResetPos = false;
        }
        else if (collisionObj.tag == "ConveyorAreaBarrier")
        {
            needToResetPos = false;
            if (isBox)
            {
                boxInConveyor = false;
            }
        }

    }
}
