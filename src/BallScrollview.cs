using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using App.Controllers.Scenes;

/// <summary>
/// Lists the ball skins, one cell per skin in the list's order, and keeps one of them focused.
/// Nothing scrolls here: a touch on a cell focuses it (Focus). The focused index goes to the scene's
/// controller (OnItemSelected), and the select and buy buttons show for the focused skin when they
/// apply to it.
/// </summary>
public class BallScrollview : MonoBehaviour
{
    public BallScrollviewCell cellPrefab;
    public Transform content;
    public Button selectButton;
    public Button buyButton;
    public BallsSceneController controller;

    private BallScrollViewContext mContext = new BallScrollViewContext();
    private List<BallScrollviewCell> mCells = new List<BallScrollviewCell>();
    private List<BallSkin> mSkins;

    // MARK: - Engine Lifecycle

    private void Awake()
    {
        mContext.OnFocusedCell = OnFocusedCell;
    }

    // MARK: - Methods

    /// <summary>
    /// The first call focuses the selected skin; later calls reuse the cells and keep the focus.
    /// </summary>
    public void UpdateData(List<BallSkin> skins)
    {
        bool firstData = mCells.Count == 0;
        mSkins = skins;

        for (int i = 0; i < skins.Count; i++)
        {
            if (i >= mCells.Count)
            {
                // A touch on a cell scrolls the list to it.
                int index = i;
                mCells.Add(Instantiate(cellPrefab, content));
                mCells[i].GetComponent<Button>().onClick.AddListener(() => Focus(index));
            }

            mCells[i].Setup(skins[i], i);
        }

        if (firstData)
        {
            string selectedIdentifier = Singleton<BallsManager>.Instance.GetSelectedBall().identifier;
            Focus(Mathf.Max(0, skins.FindIndex(skin => skin.identifier == selectedIdentifier)));
        }
        else
        {
            Focus(mContext.FocusedIndex);
        }
    }

    public void Focus(int index)
    {
        mContext.FocusedIndex = index;
        mContext.OnFocusedCell(mCells[index]);
    }

    // MARK: - Private Methods

    private void OnFocusedCell(BallScrollviewCell cell)
    {
        BallSkin skin = mSkins[mContext.FocusedIndex];
        BallsManager balls = Singleton<BallsManager>.Instance;
        bool unlocked = balls.BallIsUnlocked(skin.identifier);

        selectButton.gameObject.SetActive(unlocked && balls.GetSelectedBall().identifier != skin.identifier);
        buyButton.gameObject.SetActive(!unlocked && skin.alternativeDelivery == BallSkin.AlternativeDelivery.IAP);

        controller.OnItemSelected(mContext.FocusedIndex);
    }
}
