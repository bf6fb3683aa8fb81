/*
 * Makes a part sprite draggable by touch and snaps it into place when the Combine object accepts
 * where it was dropped. A press detaches the outline child and moves it, as a guide, to the target
 * spot that Combine reports for this object's name. Dragging keeps the offset from where the part
 * was grabbed. A release either completes the combine and destroys the part, or returns the
 * outline to the part.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(SortingGroup))]
public class MouseDrag : MonoBehaviour
{
    private const string COMBINESOUND                   = "s_combine";
    private const string PARTSCLICKSOUND                = "s_combineclick";
    private const float  TWEENDURATION                  = 0.4f;
    private const float  TWEENDISTANCE                  = 0.2f;
    private const byte   OUTLINEPOSITION                = 0;

    private Vector2         finalPosition;
    private Vector2         offset;
    private Vector2         outLinePosition;

    private SpriteRenderer  outLine;

    private Combine         partsChecker;

    /// <summary>
    /// Set once the part is accepted; it blocks further input while the snap tween runs.
    /// </summary>
    private bool            end;

    private void Awake()
    {
        InitializeVariable(); 
    }

    private void OnMouseDown()
    {
        if (!end)
        {
            // Needs an active touch and no UI element under the pointer, so touches on buttons
            // laid over the part do not start a drag.
            if(Input.touchCount > 0 && !IsPointerOverUIObject(Input.mousePosition))
                MouseDownAction();
        }
    }

    private void OnMouseDrag()
    {
        if (!end)
        {
            if (Input.touchCount > 0 && !IsPointerOverUIObject(Input.mousePosition))
                MouseDragAction();
        }
    }

    private void OnMouseUp()
    {
        // PartsCheck returns the snap position through finalPosition.
        if (!end && partsChecker.PartsCheck(name, transform.position, out finalPosition))
        {
            end                 = true;
            // The part jumps 0.2 above the target and then eases down 0.2 onto it over 0.4
            // seconds.
            finalPosition.y    += TWEENDISTANCE;
            transform.position  = finalPosition;
            finalPosition.y    -= TWEENDISTANCE;
            transform.DOMoveY(finalPosition.y, TWEENDURATION).SetEase(Ease.InOutBack).OnComplete(() => DestroyMe());
        }
        else
        {
            if (!end)
            {
                outLine.transform.SetParent(transform, true);
                outLine.transform.localPosition = outLinePosition;
                // Reattached at its original local position so the outline moves with the part
                // again.
                outLine.sortingOrder = 1;
            }
        } 
    }
     
    private void InitializeVariable()
    {
        partsChecker        = FindObjectOfType<Combine>();
        outLine             = transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>();
        outLinePosition     = outLine.transform.localPosition;
    }

    private void DestroyMe()
    {
        partsChecker.combineParticle.transform.position = finalPosition;
        partsChecker.combineParticle.Play();
        partsChecker.DrawSkeleton(name);
        partsChecker.CombinedSoundPlay(COMBINESOUND);
        Destroy(outLine.gameObject);
        Destroy(gameObject);
    }

    private void MouseDownAction()
    {
        offset = (Vector2)transform.position - (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Unparented with its world position kept, so it stays at the target spot while the part
        // moves.
        outLine.transform.SetParent(null, true);
        outLine.transform.position  = partsChecker.PartsLocationGet(name);
        outLine.sortingOrder        = OUTLINEPOSITION;
        partsChecker.CombinedSoundPlay(PARTSCLICKSOUND);
    }

    private void MouseDragAction()
    {
        Vector2 touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = touch + offset;
    }

    private bool IsPointerOverUIObject(Vector2 touchPos)
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = touchPos;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        // A hit from any raycaster counts as being over UI.
        return results.Count > 0;
    }
}
