/*
 * Holds the message text for one cell of the first example scroll view.
 */
namespace UnityEngine.UI.Extensions.Examples
{
    public class Example01CellDto
    {
        public string Message;
    }
}
