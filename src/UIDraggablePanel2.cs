/*
 * Recycles a small pool of item objects in a scrolling NGUI panel, so only about a screenful plus
 * two exist whatever the data count. Init stores a fill callback and two position-to-index
 * functions, places hidden first and last templates that define the scroll bounds, and builds the
 * pool as a doubly linked list mirrored by mList. As the panel moves, UpdateCurrentPosition works
 * out which data index should lead or trail the view, rotates the tail to the head or the head to
 * the tail, renumbers items through the callback, and UpdatePosition re-places each object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// DragPanel
/// </summary>
public class UIDraggablePanel2 : UIScrollView
{
    /// <summary>
    /// Fills an item's object with the data at index and is called whenever an item is created or
    /// takes a new index.
    /// </summary>
    public delegate void ChangeIndexDelegate(UIListItem item, int index);
    /// <summary>
    /// Maps the scrolled distance to the data index that should sit first in the pool, used for
    /// vertical lists.
    /// </summary>
    public delegate int GetHeaderIndex(float position);
    /// <summary>
    /// Maps the distance to the bottom edge of the view to the data index that should sit last in
    /// the pool.
    /// </summary>
    public delegate int GetTailIndex(float position);

    /// <summary>
    /// Holds the pool in display order, and TailToHead, HeadToTail and RemoveItem keep the
    /// Prev/Next links matching this order.
    /// </summary>
    private List<UIListItem> mList = new List<UIListItem>();

    public UIGrid Grid;
    /// <summary>
    /// Total number of data rows, used to clamp indices, and it can be larger than the pool.
    /// </summary>
    public int ItemCount;
    public GameObject TemplatePrefab;
    /// <summary>
    /// Hidden copy of the template at the origin, marking the start of the scroll bounds.
    /// </summary>
    private Transform mFirstTemplate;
    /// <summary>
    /// Hidden copy placed at the far end by SetTemplate, marking the end of the bounds.
    /// </summary>
    public Transform mLastTemplate;
    private Vector3 mStartPosition;
    /// <summary>
    /// Scroll origin: subtracting the current panel position from it gives the scrolled distance
    /// cp.
    /// </summary>
    private Vector3 mFirstPosition;
    private int mCurrentIndex;
    /// <summary>
    /// Last scrolled distance, compared with the new one to tell the scroll direction.
    /// </summary>
    private Vector3 mPrevPosition;
    /// <summary>
    /// Pool size: the number of cells that fit in the clip region, plus two.
    /// </summary>
    private int mMinMakeCount;

    private ChangeIndexDelegate mCallback;
    private GetHeaderIndex mGetHeaderIndex;
    private GetTailIndex mGetTailIndex;

    public List<UIListItem> List
    {
        get
        {
            return mList;
        }
    }
    public UIListItem Head
    {
        get
        {
            if (mList.Count > 0)
                return mList[0];
            return null;
        }
    }
    public UIListItem Tail
    {
        get
        {
            if (mList.Count > 0)
                return mList[mList.Count - 1];
            return null;
        }
    }

    /// <summary>
    /// Moves the last pool item to the front, linking it before the current head, and does nothing
    /// with zero or one item; the caller renumbers the items afterwards.
    /// </summary>
    public void TailToHead()
    {
        UIListItem tail = Tail;
        if (tail == null)
            return;
        if (tail == Head)
            return;

        if (tail.Prev != null)
            tail.Prev.Next = null;
        tail.Next = Head;
        // Prev is set to null, so after this call the new head's Prev ends the chain.
        tail.Prev = null;
        Head.Prev = tail;

        mList.RemoveAt(mList.Count - 1);
        mList.Insert(0, tail);
    }

    public void HeadToTail()
    {
        UIListItem head = Head;
        if (head == null)
            return;
        if (head == Tail)
            return;

        // With at least two items the head has a successor, which becomes the new head; the old
        // head is then appended after the old tail.
        head.Next.Prev = null;
        head.Next = null;
        head.Prev = Tail;
        Tail.Next = head;

        mList.RemoveAt(0);
        mList.Add(head);
    }

    public override Bounds bounds
    {
        get
        {
            // The bounds come from the templates, or from mTrans before they exist, computed once
            // until SetTemplate sets them again.
            if (!mCalculatedBounds)
            {
                mCalculatedBounds = true;
                Transform content = (mFirstTemplate != null) ? mFirstTemplate : mTrans;
                // The third argument includes inactive children once the last template exists, so
                // the hidden templates still count toward the bounds.
                mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, content, mLastTemplate != null, true);
            }
            return mBounds;
        }
    }

    new public void Awake()
    {
        base.Awake();
    }

    new public void Start()
    {
        base.Start();
        // The resting position taken here becomes the scroll origin and previous position on each
        // Init.
        mStartPosition = mTrans.localPosition;
    }

    /// <summary>
    /// Proper resource loading
    /// </summary>
    /// <param name="count"> Total item count shown in UIListView</param>
    /// <param name="totalHeight"> DragPanel total height -2 rows</param>
    /// <param name="callback"> UIListView dataSet function</param>
    public void Init(int count, float totalHeight, ChangeIndexDelegate callback, GetHeaderIndex getHeaderIndex, GetTailIndex getTailIndex)
    {
        // Each call replaces the callbacks and rebuilds the pool, and RemoveAll destroys the
        // earlier item objects.
        mCallback = callback;
        mGetHeaderIndex = getHeaderIndex;
        mGetTailIndex = getTailIndex;

        mFirstPosition = mStartPosition;
        mPrevPosition = mStartPosition;
        // 計算高度
        ItemCount = count;
        SetTemplate(count, totalHeight);

        RemoveAll();
        mList.Clear();

        // Make At Least N Count
        if (Grid.arrangement == UIGrid.Arrangement.Horizontal)
            mMinMakeCount = (int)(panel.baseClipRegion.z / Grid.cellWidth);
        else
            mMinMakeCount = (int)(panel.baseClipRegion.w / Grid.cellHeight);
        // For example, a 600-high clip with 100-high cells gives 6, plus two makes a pool of 8.
        mMinMakeCount += 2;

        // With fewer rows than the pool size only one item per row is built, and with zero rows
        // none is built.
        int min = Mathf.Min(count, mMinMakeCount);
        GameObject go = null;
        UIListItem prevItem = null;

        for (int i = 0; i < min; i++)
        {
            go = NGUITools.AddChild(Grid.gameObject, TemplatePrefab);

            // The UIDragScrollView points back here, so dragging on an item scrolls this panel.
            go.AddComponent<UIDragScrollView>().scrollView = this;
            UIListItem item = new UIListItem();
            item.Target = go;
            // SetIndex also stores the item on the object's cUIScrollListBase component, so the
            // template needs one.
            item.SetIndex(i);

            mList.Add(item);

            item.Prev = prevItem;
            item.Next = null;
            if (prevItem != null)
                prevItem.Next = item;
            prevItem = item;

            // Call Back
            mCallback(item, i);
        }
        mCurrentIndex = 0;
        // Positions follow each item's index, so they are applied once every item has been filled.
        UpdatePosition();
    }

    /// <summary>
    /// 區塊設定
    /// </summary>
    /// <param name="count"> Total item count shown in UIListView</param>
    /// <param name="totalHeight">DragPanel total height -2 rows</param>
    public void SetTemplate(int count, float totalHeight)
    {

        // The templates are created once and reused by later calls, and only their positions
        // change.
        if (mFirstTemplate == null)
        {
            var gameObject = NGUITools.AddChild(Grid.gameObject, TemplatePrefab);
            gameObject.SetActive(false);
            mFirstTemplate = gameObject.transform;
        }

        if (mLastTemplate == null)
        {
            var tailGameObject = NGUITools.AddChild(Grid.gameObject, TemplatePrefab);
            tailGameObject.SetActive(false);
            mLastTemplate = tailGameObject.transform;
        }

        mFirstTemplate.localPosition = Vector3.zero;
        // Horizontal: the last template sits at the last cell, e.g. 5 items × 100 wide give x=400.
        // Vertical: it sits at totalHeight, which the caller gives as a negative offset down.
        mLastTemplate.localPosition = (Grid.arrangement == UIGrid.Arrangement.Horizontal) ?
            new Vector3(Grid.cellWidth * (count - 1), 0) :
            new Vector3(0, totalHeight);

        // Recalculates the bounds from the templates and marks them valid, then a spring of
        // strength 13 pulls the panel back inside them.
        mCalculatedBounds = true;
        mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, mFirstTemplate, mLastTemplate != null, true);
        Vector3 constraint = panel.CalculateConstrainOffset(bounds.min, bounds.max);
        SpringPanel.Begin(panel.gameObject, mTrans.localPosition + constraint, 13);
    }


    /// <summary>
    /// Pulls the panel back inside the bounds when it is out by more than 0.001. It uses a spring
    /// to rounded coordinates when not instant and the drag effect is momentum and spring, and
    /// otherwise an immediate move that also clears momentum and scroll. Returns whether a
    /// correction was needed.
    /// </summary>
    public bool RestrictWithinBounds(bool instant)
    {
        Vector3 constraint = panel.CalculateConstrainOffset(bounds.min, bounds.max);

        if (constraint.magnitude > 0.001f)
        {
            if (!instant && dragEffect == DragEffect.MomentumAndSpring)
            {
                Vector3 pos = mTrans.localPosition + constraint;
                pos.x = Mathf.Round(pos.x);
                pos.y = Mathf.Round(pos.y);
                SpringPanel.Begin(panel.gameObject, pos, 13);
            }
            else
            {
                MoveRelative(constraint);
                mMomentum = Vector3.zero;
                mScroll = 0f;
            }
            return true;
        }
        return false;
    }

    public override void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        base.SetDragAmount(x, y, updateScrollbars);
        // Each change of scroll position checks whether the pool needs recycling.
        UpdateCurrentPosition();
    }

    public void UpdateCurrentPosition()
    {
        // Moving the panel up by 250 gives a cp.y of -250, which matches the negative y positions
        // of rows further down.
        Vector3 cp = mFirstPosition - mTrans.localPosition;

        if (Grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            // Moving back toward the start makes the cell at cp.x the head: cp.x 250 with 100-wide
            // cells gives index 2.
            if (cp.x < mPrevPosition.x)
            {
                int index = (int)(cp.x / Grid.cellWidth);
                index = Mathf.Clamp(index, 0, ItemCount - 1);

                // Recycles only when the head index changes and the pool would still end inside
                // the data, that is index ≤ ItemCount − pool size. One tail item moves per call,
                // then every index is rewritten from the new head.
                if (Head != null && Head.Index != index && index <= ItemCount - mList.Count)
                {
                    TailToHead();
                    SetIndexHeadtoTail(index);
                    UpdatePosition();
                }
            }
            else
            {
                // Moving forward makes the cell at the far clip edge the tail: cp.x 250 plus a
                // 400-wide clip over 100-wide cells gives index 6.
                int index = (int)((cp.x + panel.baseClipRegion.z) / Grid.cellWidth);
                index = Mathf.Clamp(index, 0, ItemCount - 1);

                if (Tail != null && Tail.Index != index && index >= mList.Count)
                {
                    HeadToTail();
                    SetIndexTailtoHead(index);
                    UpdatePosition();
                }
            }
        }
        else
        {
            // dirUp is true when cp.y grows, which means moving back toward the first row. When
            // there is no change the method returns early and leaves mPrevPosition as it is.
            bool dirUp = (cp.y > mPrevPosition.y);

            if (cp.y == mPrevPosition.y)
                return;

            if (dirUp)
            {
                int index = mGetHeaderIndex(cp.y);
                index = Mathf.Clamp(index, 0, ItemCount - 1);
                if (Head != null && Head.Index != index && index <= ItemCount - mList.Count)
                {
                    TailToHead();
                    SetIndexHeadtoTail(index);
                    UpdatePosition();
                }
            }
            else
            {
                // The tail lookup uses the bottom edge of the view, for example -250 - 600 = -850.
                int index = mGetTailIndex(cp.y - panel.baseClipRegion.w);
                index = Mathf.Clamp(index, 0, ItemCount - 1);
                // The index must be at least the pool size, so after renumbering the pool's head
                // is never before row 0.
                if (Tail != null && Tail.Index != index && index >= mList.Count)
                {
                    HeadToTail();
                    SetIndexTailtoHead(index);
                    UpdatePosition();
                }
            }

        }

        // Stored for the next direction test, after any horizontal call or any vertical move that
        // is not zero.
        mPrevPosition = cp;
    }

    public override void MoveRelative(Vector3 relative)
    {
        base.MoveRelative(relative);
        UpdateCurrentPosition();
    }

    /// <summary>
    /// Renumbers the pool forward from headIndex, so head 7 with 8 items gives 7 to 14; only items
    /// whose index changed are refilled.
    /// </summary>
    public void SetIndexHeadtoTail(int headIndex)
    {
        UIListItem item = null;
        int newDataIndex = -1;

        for (int i = 0; i < mList.Count; i++)
        {
            newDataIndex = i + headIndex;

            item = mList[i];
            if (item.Index != newDataIndex)
            {
                mCallback(item, newDataIndex);
                item.SetIndex(newDataIndex);
            }
        }
    }

    /// <summary>
    /// Renumbers the pool backward from tailIndex, so tail 14 with 8 items gives 14 down to 7,
    /// again skipping items that already show the right row.
    /// </summary>
    public void SetIndexTailtoHead(int tailIndex)
    {
        UIListItem item = null;
        int newDataIndex = -1;
        int count = mList.Count;

        for (int i = 0; i < count; i++)
        {
            newDataIndex = tailIndex - i;

            item = mList[count - i - 1];
            if (item.Index != newDataIndex)
            {
                mCallback(item, newDataIndex);
                item.SetIndex(newDataIndex);
            }
        }
    }

    /// <summary>
    /// Vertical items go to the PositionY of their TP406_SentenceMainGrid_New component, which the
    /// fill callback sets, so the callback runs first. Horizontal items go to index × cell width.
    /// </summary>
    public void UpdatePosition()
    {
        for (int i = 0; i < mList.Count; i++)
        {
            Transform t = mList[i].Target.transform;
            float depth = t.localPosition.z;

            // 讀取位置並限制高度
            if (Grid.arrangement == UIGrid.Arrangement.Vertical && (t.localPosition.y) != t.gameObject.GetComponent<TP406_SentenceMainGrid_New>().PositionY)
            {
                t.localPosition = new Vector3(0, t.gameObject.GetComponent<TP406_SentenceMainGrid_New>().PositionY, depth);
            }
            else if (Grid.arrangement == UIGrid.Arrangement.Horizontal)
            {
                t.localPosition = new Vector3(Grid.cellWidth * mList[i].Index, 0, depth);
            }
        }
    }

    /// <summary>
    /// Unlinks the item, then walks the later linked items so that each takes its predecessor's old
    /// index and is refilled.
    /// </summary>
    public void RemoveItem(UIListItem item)
    {
        if (item.Prev != null)
            item.Prev.Next = item.Next;

        if (item.Next != null)
            item.Next.Prev = item.Prev;

        UIListItem next = item.Next as UIListItem;
        int index = item.Index;
        while (next != null)
        {
            int tempIndex = next.Index;
            next.Index = index;
            mCallback(next, next.Index);
            index = tempIndex;
            next = next.Next as UIListItem;
        }

        // 刪除資料處理
        UIListItem tail = Tail;
        mList.Remove(item);

        // With fewer rows than the pool size the object is destroyed. Otherwise it is reused:
        // moved to the front with the head's index minus one when it was the tail or the pool
        // already reaches the last row, or else appended after the tail with the next index.
        if (ItemCount < mMinMakeCount)
        {
            DestroyImmediate(item.Target);
        }
        else if (item == tail || Tail.Index >= ItemCount - 1) //Remove Data is Tail Index or Last Index
        {
            Head.Prev = item;
            item.Next = Head;
            item.Prev = null;
            item.Index = Head.Index - 1;
            mList.Insert(0, item);
            mCallback(item, item.Index);

            Vector3 constraint = panel.CalculateConstrainOffset(bounds.min, bounds.max);
            SpringPanel.Begin(panel.gameObject, mTrans.localPosition + constraint, 13);
        }
        else
        {
            Tail.Next = item;
            item.Prev = Tail;
            item.Next = null;
            item.Index = Tail.Index + 1;
            mList.Add(item);
            mCallback(item, item.Index);
        }

        UpdatePosition();
    }

    public void RemoveAll()
    {
        // Destroys every pooled object at once and empties the pool; the hidden templates are not
        // in the pool and stay.
        for (int i = 0; i < mList.Count; i++)
            DestroyImmediate(mList[i].Target);

        mList.Clear();
    }

    public void AddItem(int index)
    {
    }
}


public class ListItemBase
{
    public ListItemBase Prev;
    public ListItemBase Next;

    public ListItemBase()
    {
        Prev = Next = null;
    }
}

// UI ScrollList를 그리기 위한 Generic한 Data
public class UIListItem : ListItemBase
{
    public int Index;           //  해당 리스트 아이템이 어떠한 데이터를 그리는지 표시 하는 인덱스 (리스트 UP 또는 DOWN)
    public GameObject Target;   //  리스트 아이템 객체

    public UIListItem()
    {
        Index = -1;
        Target = null;
    }

    /// <summary>
    /// Setting the same index does nothing, and a new index is also stored on the target's
    /// cUIScrollListBase.
    /// </summary>
    public void SetIndex(int index)
    {
        if (Index != index)
        {
            Index = index;

            if (Target != null)
                Target.GetComponent<cUIScrollListBase>().ListItem = this;
        }
    }
}
