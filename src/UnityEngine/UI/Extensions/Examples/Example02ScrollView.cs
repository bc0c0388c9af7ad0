/*
 * Loads cell data into the fancy scroll view and subscribes UpdatePosition to the position
 * controller's update event in Awake.
 */
using System.Collections.Generic;
using TeltaVio.Utilities;
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
    public class Example02ScrollView : FancyScrollView<Example02CellDto>
    {
        [SerializeField]
        private ScrollPositionController scrollPositionController;

        protected override void Awake()
        {
            base.Awake();
            scrollPositionController.OnUpdatePosition.AddListener(UpdatePosition);
        }

        public void UpdateData(List<Example02CellDto> data)
        {
            // The data is replaced, then the controller learns the item count, then the contents
            // are updated; a null list throws at Count.
            cellData = data;
            scrollPositionController.SetDataCount(cellData.Count);
            UpdateContents();
        }
    }
}
