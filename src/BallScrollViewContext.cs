/*
 * Carries a ball scroll view's focused cell index and a callback for the focused cell.
 */
using System;

public class BallScrollViewContext
{
    public int FocusedIndex;

    public Action<BallScrollviewCell> OnFocusedCell;
}
