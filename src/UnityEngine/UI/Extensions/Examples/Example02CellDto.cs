/*
 * Holds the message text for one cell of the second example scroll view.
 */
namespace UnityEngine.UI.Extensions.Examples
{
    public class Example02CellDto
    {
        public string Message;
    }
}
