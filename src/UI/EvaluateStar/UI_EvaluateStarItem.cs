/*
 * One star in the rating panel. It shows a partial fill taken from its data. If it belongs to the
 * clickable grid, it fills itself on click and raises EvaluateStar_SelectStar with its index, so
 * the panel can record the choice and refill the whole row.
 */
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

public class UI_EvaluateStarItem : ViewBasic
{
    Image _upImage;
    EvaluateStarItemDataUI itemData;

    protected override void GameAwake()
    {
        _upImage = transform.FindChild("up").GetComponent<Image>();
    }

    public override void InitData(IData data)
    {
        UIHelper.SetActive(true, gameObject);
        base.InitData(data);
        itemData = data as EvaluateStarItemDataUI;
        _upImage.fillAmount = itemData.fillAmount;
    }

    /// <summary>
    /// The int input means the fill can only be empty at 0 or full at 1; fractional fills come only
    /// from InitData.
    /// </summary>
    public void UpdateUpAmount(int _amount)
    {
        _upImage.fillAmount = _amount;
    }

    private void handleClick(GameObject _go)
    {
        if (_go == gameObject)
        {
            // Self stars only display the average, so clicks on them are ignored.
            if (!itemData.isSelf)
            {
                _upImage.fillAmount = 1;
                facade.DispatchEvent(new GameEvent(Event_Enum.EvaluateStar_SelectStar.ToString(), itemData.index));
            }
        }

    }
    protected override void GameOnDestroy()
    {
    }

    protected override void GameStart()
    {
        UIHelper.OnClick(handleClick, gameObject);
    }

    protected override void GameUpdate()
    {
    }
}

public class EvaluateStarItemDataUI : IData
{
    public float starNum;
    public int index;
    public float fillAmount;
    public bool isSelf;
}
