/*
 * Scrollable grid of mission cells. LoadMissions creates one cell per mission under the scroll
 * content, subscribes to each cell's click and sets the grid's column count from the screen width.
 * Refresh redraws every cell, and Clear unsubscribes and destroys them all. Cell clicks are passed
 * outward through OnCellDidClick.
 */
#region Using Directives

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using App.Models;

#endregion

namespace App.Components.UI
{
    [RequireComponent(typeof(ScrollRect))]
    public class MissionCollectionView : MonoBehaviour
    {
        public delegate void CellEvent(Mission mission, MissionCell cell);
        public event CellEvent OnCellDidClick;

        #region Protected Fields

        public MissionCell cellPrefab;
        public GridLayoutGroup gridLayout;

        private Canvas mCanvas;
        private ScrollRect mScrollRect;
        private List<MissionCell> mCells = new List<MissionCell>();

        #endregion

        #region Public Methods

        void Awake()
        {
            // Whichever Canvas FindObjectOfType returns is used for the scale factor, not
            // necessarily the one holding this view; a null result falls back to a scale of 1 in
            // LoadMissions.
            mCanvas = FindObjectOfType<Canvas>();
            mScrollRect = GetComponent<ScrollRect>();
        }

        public void LoadMissions(Mission[] missions)
        {
            // Cells are appended without clearing, so Clear must run before loading a new set or
            // the old cells stay.
            for (var i = 0; i < missions.Length; i++)
            {
                mCells.Add(CreateCell(missions[i]));
            }

            var margins = 10.0f;
            var scaleFactor = mCanvas != null ? mCanvas.scaleFactor : 1.0f;
            var listWidth = Screen.width / scaleFactor;

            var cellWidth = gridLayout.cellSize.x;
            var spacingWidth = gridLayout.spacing.x;
            // Columns that fit in the width in canvas units: with width 400, cell 100 and spacing
            // 10, (400 - 10 + 10) / 110 = 3.6, floored to 3.
            var constraintX = Mathf.FloorToInt((listWidth - spacingWidth + margins) / (cellWidth + spacingWidth));

            gridLayout.constraintCount = constraintX;
        }

        public void Refresh()
        {
            for (var i = 0; i < mCells.Count; i++)
            {
                mCells[i].Refresh();
            }
        }

        public void Clear()
        {
            for (var i = 0; i < mCells.Count; i++)
            {
                var cell = mCells[i];
                // Unsubscribing before Destroy keeps this view's handler off the destroyed cell.
                cell.OnCellDidClick -= OnCellHasBeenClicked;

                Destroy(cell.gameObject);
            }

            mCells.Clear();
        }

        public void SetTopPadding(float padding)
        {
            // Padding is an int, so fractional values are truncated, and 12.7 becomes 12.
            gridLayout.padding.top = (int)padding;
        }

        #endregion

        #region Private Methods

        void OnCellHasBeenClicked(Mission mission, MissionCell cell)
        {
            if (OnCellDidClick != null)
            {
                OnCellDidClick(mission, cell);
            }
        }

        MissionCell CreateCell(Mission mission)
        {
            // Cells are parented to the ScrollRect's content transform.
            var cell = Instantiate(cellPrefab, mScrollRect.content);
            cell.OnCellDidClick += OnCellHasBeenClicked;
            cell.Setup(mission);

            return cell;
        }

        #endregion
    }
}
