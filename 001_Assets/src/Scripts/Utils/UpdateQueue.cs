/*
 * Runs per-frame callbacks for objects kept in three intrusive circular doubly linked lists, one
 * each for Update, LateUpdate and FixedUpdate. The links are the items' own prev and next, so an
 * item is in a queue exactly when its prev is non-null. Add only links unlinked items, so an item
 * can sit in at most one list of each kind. The static methods take the queue explicitly, and the
 * overloads without one use the singleton _instance. Each queue's current field tracks the item
 * being run, so items can remove, move or add themselves during a pass without breaking iteration.
 * Require creates the singleton on demand, Awake keeps only one, and OnDestroy unlinks everything.
 */
using System;
using UnityEngine;

namespace Utils
{
    public class UpdateQueue : MonoBehaviour, IUpdateQueue, ILateUpdateQueue, IFixedUpdateQueue
    {
        /// <summary>
        /// Assigned in Awake and cleared in OnDestroy; the queue-less static overloads act on it.
        /// </summary>
        static UpdateQueue _instance;
        /// <summary>
        /// Number of Require calls not yet matched by Release.
        /// </summary>
        static int _requireCount;

        public static void Require()
        {
            // AddComponent runs Awake right away, which assigns _instance.
            if (_requireCount == 0 && _instance == null)
            {
                var go = new GameObject("UpdateQueue");
                go.AddComponent<UpdateQueue>();
            }
            ++_requireCount;
        }
        /// <summary>
        /// Decrements the counter that Require increments.
        /// </summary>
        public static void Release()
        {
            if (--_requireCount == 0 &&  _instance != null)
            {
            }
        }

        #region Update Queue
        /// <summary>
        /// Queued items always have non-null links, because a single item links to itself.
        /// </summary>
        public static bool IsUpdating(IUpdatable updatable) { return updatable.prev != null; }

        /// <summary>
        /// Calls DoUpdate once on each item, starting at head and stopping when the walk wraps back
        /// to head. An exception from one item is logged and the pass continues. The outer loop
        /// covers the head itself: if it removes or moves itself, current has been pointed at its
        /// successor and that node is taken as the new first. If the queue was cleared, current is
        /// null and the pass stops.
        /// </summary>
        public static void Update(IUpdateQueue queue)
        {
            IUpdatable head = queue.head;
            if (head == null) return;

            for (IUpdatable updatable = head; ;)
            {
                queue.current = updatable;
                try { updatable.DoUpdate(); }
                catch (Exception e) { Debug.LogException(e); }
                IUpdatable current = queue.current;
                if (current == updatable)
                {
                    IUpdatable next = updatable.next;
                    // A single item links to itself, so there is nothing more to run.
                    if (next != updatable)
                    {
                        queue.current = next;
                        do
                        {
                            try { next.DoUpdate(); }
                            catch (Exception e) { Debug.LogException(e); }
                            current = queue.current;
                            // If the item removed or moved itself, current already points at its
                            // successor and is used as-is. For A→B→C with B removing itself,
                            // current becomes C, C runs next, then the walk reaches head A and
                            // stops.
                            if (current == next)
                            {
                                next = next.next;
                                queue.current = next;
                            }
                            else next = current;
                        } while (next != queue.head);
                    }
                    break;
                }
                else if (current != null) updatable = current;
                else break;
            }
        }

        public static void AddToUpdateQueue(IUpdatable updatable) { AddToUpdateQueue(_instance, updatable); }
        /// <summary>
        /// Appends at the tail, which is head.prev in the ring. An empty queue gets a self-linked
        /// single item as head, and an item that is already linked is ignored.
        /// </summary>
        public static void AddToUpdateQueue(IUpdateQueue queue, IUpdatable updatable)
        {
            if (updatable.prev == null)
            {
                IUpdatable head = queue.head;
                if (head != null)
                {
                    IUpdatable last = head.prev;
                    last.next = updatable;
                    head.prev = updatable;
                    updatable.next = head;
                    updatable.prev = last;
                }
                else
                {
                    updatable.next = updatable;
                    updatable.prev = updatable;
                    queue.head = updatable;
                }
            }
        }

        public static void InsertToUpdateQueue(IUpdatable updatable, IUpdatable beforeUpdatable)
        {
            InsertToUpdateQueue(_instance, updatable, beforeUpdatable);
        }

        /// <summary>
        /// Moves or links updatable so that it sits just before beforeUpdatable, which must already
        /// be linked because its prev is read. The head itself is not moved, and an item already in
        /// place is left alone. If the moved item is the one running, current advances to its old
        /// successor so that the pass continues from there.
        /// </summary>
        public static void InsertToUpdateQueue(IUpdateQueue queue, IUpdatable updatable, IUpdatable beforeUpdatable)
        {
            IUpdatable head = queue.head;
            var prev = updatable.prev;
            if (prev != null)
            {
                if (updatable == head) return;
                var next = updatable.next;
                if (next == beforeUpdatable) return;
                if (updatable == queue.current) queue.current = next;
                prev.next = next;
                next.prev = prev;
            }
            
            var updatablePrev = beforeUpdatable.prev;
            updatablePrev.next = updatable;
            beforeUpdatable.prev = updatable;
            updatable.next = beforeUpdatable;
            updatable.prev = updatablePrev;
            // Inserting before the head makes the new item the head, so it runs first.
            if (head == beforeUpdatable) queue.head = updatable;
        }

        public static void RemoveFromUpdateQueue(IUpdatable updatable) { RemoveFromUpdateQueue(_instance, updatable); }
        /// <summary>
        /// Unlinks an item and clears its links so it can be added again; an unlinked item is
        /// ignored. head and current move on to the successor, which lets a running pass resume at
        /// the next item. The last remaining item empties the queue.
        /// </summary>
        public static void RemoveFromUpdateQueue(IUpdateQueue queue, IUpdatable updatable)
        {
            var prev = updatable.prev;
            if (prev != null)
            {
                if (prev == updatable)
                {
                    queue.head = null;
                    queue.current = null;
                }
                else
                {
                    var next = updatable.next;
                    prev.next = next;
                    next.prev = prev;
                    if (queue.head == updatable) queue.head = next;
                    if (queue.current == updatable) queue.current = next;
                }
                updatable.next = null;
                updatable.prev = null;
            }
        }

        public static void ClearUpdateQueue() { ClearUpdateQueue(_instance); }
        /// <summary>
        /// Nulling current first makes a pass that is running stop after the current callback. The
        /// walk compares nodes to head by reference, so clearing head's links first does not end it
        /// early.
        /// </summary>
        public static void ClearUpdateQueue(IUpdateQueue queue)
        {
            queue.current = null;

            IUpdatable head = queue.head;
            if (head != null)
            {
                queue.head = null;
                
                var node = head.next;
                head.prev = null;
                head.next = null;
                while (node != head)
                {
                    node.prev = null;
                    var newNode = node.next;
                    node.next = null;
                    node = newNode;
                }
            }
        }

        /// <summary>
        /// Queue state is reachable only through the interface, which is how the static methods
        /// read it.
        /// </summary>
        IUpdatable IUpdateQueue.head { get; set; }
        IUpdatable IUpdateQueue.current { get; set; }
        /// <summary>
        /// Unity's per-frame callback runs this object's own update queue.
        /// </summary>
        void Update()
        {
            Update(this);
        }

        #endregion

        #region Late Update Queue

        /// <summary>
        /// Same rule as IsUpdating, applied to late-update links.
        /// </summary>
        public static bool IsLateUpdating(ILateUpdatable updatable) { return updatable.prev != null; }

        /// <summary>
        /// Same traversal as the Update pass, calling DoLateUpdate; items may remove or move
        /// themselves while it runs.
        /// </summary>
        public static void LateUpdate(ILateUpdateQueue queue)
        {
            ILateUpdatable head = queue.head;
            if (head == null) return;

            for (var updatable = head; ;)
            {
                queue.current = updatable;
                try { updatable.DoLateUpdate(); }
                catch (Exception e) { Debug.LogException(e); }
                ILateUpdatable current = queue.current;
                if (current == updatable)
                {
                    var next = updatable.next;
                    if (next != updatable)
                    {
                        queue.current = next;
                        do
                        {
                            try { next.DoLateUpdate(); }
                            catch (Exception e) { Debug.LogException(e); }
                            current = queue.current;
                            if (current == next)
                            {
                                next = next.next;
                                queue.current = next;
                            }
                            else next = current;
                        } while (next != queue.head);
                    }
                    break;
                }
                else if (current != null) updatable = current;
                else break;
            }
        }

        public static void AddToLateUpdateQueue(ILateUpdatable updatable) { AddToLateUpdateQueue(_instance, updatable); }
        /// <summary>
        /// Appends at the tail, or makes the item a self-linked head when the queue is empty.
        /// </summary>
        public static void AddToLateUpdateQueue(ILateUpdateQueue queue, ILateUpdatable updatable)
        {
            if (updatable.prev == null)
            {
                var head = queue.head;
                if (head != null)
                {
                    var last = head.prev;
                    last.next = updatable;
                    head.prev = updatable;
                    updatable.next = head;
                    updatable.prev = last;
                }
                else
                {
                    updatable.next = updatable;
                    updatable.prev = updatable;
                    queue.head = updatable;
                }
            }
        }

        public static void InsertToLateUpdateQueue(ILateUpdatable updatable, ILateUpdatable beforeUpdatable)
        {
            InsertToLateUpdateQueue(_instance, updatable, beforeUpdatable);
        }

        /// <summary>
        /// Same move-before logic as the update queue; beforeUpdatable must already be in this
        /// queue.
        /// </summary>
        public static void InsertToLateUpdateQueue(ILateUpdateQueue queue, ILateUpdatable updatable, ILateUpdatable beforeUpdatable)
        {
            var head = queue.head;
            var prev = updatable.prev;
            if (prev != null)
            {
                if (updatable == head) return;
                var next = updatable.next;
                if (next == beforeUpdatable) return;
                if (updatable == queue.current) queue.current = next;
                prev.next = next;
                next.prev = prev;
            }

            var updatablePrev = beforeUpdatable.prev;
            updatablePrev.next = updatable;
            beforeUpdatable.prev = updatable;
            updatable.next = beforeUpdatable;
            updatable.prev = updatablePrev;
            if (head == beforeUpdatable) queue.head = updatable;
        }

        public static void RemoveFromLateUpdateQueue(ILateUpdatable updatable) { RemoveFromLateUpdateQueue(_instance, updatable); }
        /// <summary>
        /// Same unlinking as the update queue, advancing head and current past the removed item.
        /// </summary>
        public static void RemoveFromLateUpdateQueue(ILateUpdateQueue queue, ILateUpdatable updatable)
        {
            var prev = updatable.prev;
            if (prev != null)
            {
                if (prev == updatable)
                {
                    queue.head = null;
                    queue.current = null;
                }
                else
                {
                    var next = updatable.next;
                    prev.next = next;
                    next.prev = prev;
                    if (queue.head == updatable) queue.head = next;
                    if (queue.current == updatable) queue.current = next;
                }
                updatable.next = null;
                updatable.prev = null;
            }
        }
         
        public static void ClearLateUpdateQueue() { ClearLateUpdateQueue(_instance); }
        /// <summary>
        /// Unlinks every late-update item and stops any pass in progress.
        /// </summary>
        public static void ClearLateUpdateQueue(ILateUpdateQueue queue)
        {
            queue.current = null;

            ILateUpdatable head = queue.head;
            if (head != null)
            {
                queue.head = null;
                
                var node = head.next;
                head.prev = null;
                head.next = null;
                while (node != head)
                {
                    node.prev = null;
                    var newNode = node.next;
                    node.next = null;
                    node = newNode;
                }
            }
        }

        ILateUpdatable ILateUpdateQueue.head { get; set; }
        ILateUpdatable ILateUpdateQueue.current { get; set; }
        /// <summary>
        /// Unity's late-frame callback runs the late-update queue.
        /// </summary>
        void LateUpdate()
        {
            LateUpdate(this);
        }

        #endregion

        #region Fixed Update Queue

        public static bool IsFixedUpdating(IFixedUpdatable updatable) { return updatable.prev != null; }

        /// <summary>
        /// Same traversal again, calling DoFixedUpdate on each physics step.
        /// </summary>
        public static void FixedUpdate(IFixedUpdateQueue queue)
        {
            IFixedUpdatable head = queue.head;
            if (head == null) return;

            for (var updatable = head; ;)
            {
                queue.current = updatable;
                try { updatable.DoFixedUpdate(); }
                catch (Exception e) { Debug.LogException(e); }
                IFixedUpdatable current = queue.current;
                if (current == updatable)
                {
                    var next = updatable.next;
                    if (next != updatable)
                    {
                        queue.current = next;
                        do
                        {
                            try { next.DoFixedUpdate(); }
                            catch (Exception e) { Debug.LogException(e); }
                            current = queue.current;
                            if (current == next)
                            {
                                next = next.next;
                                queue.current = next;
                            }
                            else next = current;
                        } while (next != queue.head);
                    }
                    break;
                }
                else if (current != null) updatable = current;
                else break;
            }
        }

        public static void AddToFixedUpdateQueue(IFixedUpdatable updatable) { AddToFixedUpdateQueue(_instance, updatable); }
        /// <summary>
        /// Appends at the tail of the fixed-update ring; items that are already linked are ignored.
        /// </summary>
        public static void AddToFixedUpdateQueue(IFixedUpdateQueue queue, IFixedUpdatable updatable)
        {
            if (updatable.prev == null)
            {
                IFixedUpdatable head = queue.head;
                if (head != null)
                {
                    IFixedUpdatable last = head.prev;
                    last.next = updatable;
                    head.prev = updatable;
                    updatable.next = head;
                    updatable.prev = last;
                }
                else
                {
                    updatable.next = updatable;
                    updatable.prev = updatable;
                    queue.head = updatable;
                }
            }
        }

        public static void InsertToFixedUpdateQueue(IFixedUpdatable updatable, IFixedUpdatable beforeUpdatable)
        {
            InsertToFixedUpdateQueue(_instance, updatable, beforeUpdatable);
        }

        /// <summary>
        /// Same move-before logic for fixed-update items.
        /// </summary>
        public static void InsertToFixedUpdateQueue(IFixedUpdateQueue queue, IFixedUpdatable updatable, IFixedUpdatable beforeUpdatable)
        {
            IFixedUpdatable head = queue.head;
            IFixedUpdatable prev = updatable.prev;
            if (prev != null)
            {
                if (updatable == head) return;
                var next = updatable.next;
                if (next == beforeUpdatable) return;
                if (updatable == queue.current) queue.current = next;
                prev.next = next;
                next.prev = prev;
            }

            var updatablePrev = beforeUpdatable.prev;
            updatablePrev.next = updatable;
            beforeUpdatable.prev = updatable;
            updatable.next = beforeUpdatable;
            updatable.prev = updatablePrev;
            if (head == beforeUpdatable) queue.head = updatable;
        }

        public static void RemoveFromFixedUpdateQueue(IFixedUpdatable updatable) { RemoveFromFixedUpdateQueue(_instance, updatable); }
        /// <summary>
        /// Same unlinking for fixed-update items.
        /// </summary>
        public static void RemoveFromFixedUpdateQueue(IFixedUpdateQueue queue, IFixedUpdatable updatable)
        {
            var prev = updatable.prev;
            if (prev != null)
            {
                if (prev == updatable)
                {
                    queue.head = null;
                    queue.current = null;
                }
                else
                {
                    var next = updatable.next;
                    prev.next = next;
                    next.prev = prev;
                    if (queue.head == updatable) queue.head = next;
                    if (queue.current == updatable) queue.current = next;
                }
                updatable.next = null;
                updatable.prev = null;
            }
        }
         
        public static void ClearFixedUpdateQueue() { ClearFixedUpdateQueue(_instance); }
        /// <summary>
        /// Unlinks every fixed-update item and stops any pass in progress.
        /// </summary>
        public static void ClearFixedUpdateQueue(IFixedUpdateQueue queue)
        {
            queue.current = null;

            IFixedUpdatable head = queue.head;
            if (head != null)
            {
                queue.head = null;
                
                var node = head.next;
                head.prev = null;
                head.next = null;
                while (node != head)
                {
                    node.prev = null;
                    var newNode = node.next;
                    node.next = null;
                    node = newNode;
                }
            }
        }

        IFixedUpdatable IFixedUpdateQueue.head { get; set; }
        IFixedUpdatable IFixedUpdateQueue.current { get; set; }
        void FixedUpdate()
        {
            FixedUpdate(this);
        }

        #endregion

        /// <summary>
        /// The first instance becomes the singleton and survives scene loads; later ones destroy
        /// their GameObject.
        /// </summary>
        void Awake()
        {
            if (_instance != null)
            {
                Destroy(gameObject);
            }
            else
            {
                _instance = this;
                DontDestroyOnLoad(this);
            }
        }

        void OnDestroy()
        {
            // ReferenceEquals avoids Unity's overloaded == on an object that is being destroyed.
            if (ReferenceEquals(_instance, this))
            {
                _instance = null;
            }
            ClearUpdateQueue(this);
            ClearLateUpdateQueue(this);
            ClearFixedUpdateQueue(this);
        }
    }
}
