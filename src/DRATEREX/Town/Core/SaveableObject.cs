/*
 * Base of every object whose state and place in the scene hierarchy are saved. It owns action
 * areas: Initialize initializes them and the plain IInitializeable parts that belong to this
 * object (not those of objects lying in its areas), and passes the attach, in-position and detach
 * events of its attach areas to the overridable hooks. Its attach areas, in the order of
 * ownedAreas, are the saveable areas the hierarchy is saved by. ToggleObject switches the object
 * and, with its children, its areas and what lies in them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public abstract class SaveableObject : MonoBehaviour
    {
        [SerializeField] protected string uniqueDataID;
        [SerializeField] protected List<ActionArea> ownedAreas = new List<ActionArea>();

        protected ObjectState currentState = ObjectState.Active;

        public string UniqueDataID { get { return uniqueDataID; } set { uniqueDataID = value; } }
        public ObjectState CurrentState { get { return currentState; } }

        public virtual void Initialize()
        {
            foreach (ActionArea area in ownedAreas)
            {
                ActionAreaAttach attachArea = area as ActionAreaAttach;
                if (attachArea != null)
                {
                    attachArea.OnItemAttached -= OnItemAttachedToOwnedArea;
                    attachArea.OnItemAttached += OnItemAttachedToOwnedArea;
                    attachArea.OnItemInPosition -= OnItemInPositionInOwnedArea;
                    attachArea.OnItemInPosition += OnItemInPositionInOwnedArea;
                    attachArea.OnItemDetached -= OnItemDetachedFromOwnedArea;
                    attachArea.OnItemDetached += OnItemDetachedFromOwnedArea;
                }
                area.Initialize();
            }

            foreach (IInitializeable part in GetComponentsInChildren<IInitializeable>(true))
            {
                if (((Component)part).GetComponentInParent<SaveableObject>(true) == this)
                {
                    part.Initialize();
                }
            }
        }

        public virtual void Reset()
        {
            ToggleObject(ObjectState.Active, false);
        }

        public virtual void ToggleObject(ObjectState state, bool withChildren = true)
        {
            currentState = state;
            foreach (Collider2D objectCollider in GetComponents<Collider2D>())
            {
                objectCollider.enabled = state == ObjectState.Active;
            }

            if (withChildren)
            {
                foreach (ActionArea area in ownedAreas)
                {
                    area.ToggleArea(state, withChildren);
                }
            }
        }

        public virtual void ApplySaveData(SaveData data)
        {
            uniqueDataID = data.UniqueId;
        }

        public virtual HierarchyData GetHierarchyData()
        {
            return new HierarchyData(this, uniqueDataID);
        }

        public List<ActionAreaAttach> GetSaveableAreas()
        {
            List<ActionAreaAttach> areas = new List<ActionAreaAttach>();
            foreach (ActionArea area in ownedAreas)
            {
                if (area is ActionAreaAttach)
                {
                    areas.Add((ActionAreaAttach)area);
                }
            }
            return areas;
        }

        public void SortOwnedAreas()
        {
            foreach (ActionAreaAttach area in GetSaveableAreas())
            {
                area.SortPossessedObjects();
            }
        }

        protected virtual void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
        }

        protected virtual void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
        }

        protected virtual void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
        }
    }
}
