/*
 * On start, fills the second example scroll view with twenty cells labelled "Cell 0" through "Cell
 * 19".
 */
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
    public class Example02Scene : MonoBehaviour
    {
        [SerializeField]
        Example02ScrollView scrollView;

        protected void Start()
        {
            var items = Enumerable.Range(0, 20)
                .Select(i => new Example02CellDto()
                {
                    Message = "Cell " + i
                })
                .ToList();
            scrollView.UpdateData(items);
        }
    }
}
