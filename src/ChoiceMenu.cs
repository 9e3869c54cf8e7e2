/*
 * Sets up the choice menu's two buttons for the card in CardSpecialBehaviour.ClickedObject. Each
 * call clears both buttons' listeners, then labels the buttons, enables or grays the special
 * button and wires the click handlers by the card's rank. Flags, spies and scouts each get their
 * own setup; for any other rank both buttons are left with no listeners, and Normal keeps its
 * previous label.
 */
using UnityEngine;
using UnityEngine.UI;


public class ChoiceMenu : MonoBehaviour
{
    public Button Special;
    public Button Normal;

    public Image SpecialBtnImage;
    public Text SpecialBtnText;


    public int CardsLeftToReveal;

    public void ShowSpecial()
    {

        Special.transform.GetChild(0).gameObject.GetComponent<Text>().text = "SPECIAL";
        // Clearing first keeps handlers from stacking when the menu is shown again for another
        // card.
        Special.onClick.RemoveAllListeners();
        Normal.onClick.RemoveAllListeners();



        // A flag offers its special, the retreat, or cancel, and no normal attack.
        if (CardSpecialBehaviour.Instance.ClickedObject.GetComponent<CardV2>().UnitRank == UnitRankInnumbers.FLAG)
        {
            Normal.transform.GetChild(0).gameObject.GetComponent<Text>().text = "CANCEL";
            // Interactable state and colors carry over between calls, so each branch sets them;
            // otherwise a spy that grayed the button would leave it disabled for the next flag.
            Special.interactable = true;
            SpecialBtnImage.color = Color.white;
            SpecialBtnText.color = Color.white;
            Special.onClick.AddListener(() => { CardSpecialBehaviour.Instance.DeciderOfSpecialAction(); });
            Normal.onClick.AddListener(() => { CardSpecialBehaviour.Instance.HideChoiceMenuOnFlagAbbort(); });

        }
        else if (CardSpecialBehaviour.Instance.ClickedObject.GetComponent<CardV2>().UnitRank == UnitRankInnumbers.SPY)
        {
            // When SpyCardCount is 0, the special button is disabled, grayed and given no
            // listener, so only the attack is offered.
            if (CardSpecialBehaviour.Instance.SpyCardCount() == 0)
            {
                Normal.transform.GetChild(0).gameObject.GetComponent<Text>().text = "ATTACK";
                Special.interactable = false;
                SpecialBtnImage.color = Color.gray;
                SpecialBtnText.color = Color.gray;
                Normal.onClick.AddListener(() => { CardSpecialBehaviour.Instance.DoNormalAttack(); });
            }
            else
            {
                Normal.transform.GetChild(0).gameObject.GetComponent<Text>().text = "ATTACK";
                Special.interactable = true;
                SpecialBtnImage.color = Color.white;
                SpecialBtnText.color = Color.white;
                Special.onClick.AddListener(() => { CardSpecialBehaviour.Instance.DeciderOfSpecialAction(); });
                Normal.onClick.AddListener(() => { CardSpecialBehaviour.Instance.DoNormalAttack(); });
            }     
        }
        else if (CardSpecialBehaviour.Instance.ClickedObject.GetComponent<CardV2>().UnitRank == UnitRankInnumbers.SCOUT)
        {
            // A scout follows the same rule: with zero available targets only the attack is
            // offered.
            if(CardSpecialBehaviour.Instance.AvailableScoutTargetCount() ==0){
                Normal.transform.GetChild(0).gameObject.GetComponent<Text>().text = "ATTACK";
                Special.interactable = false;
                SpecialBtnImage.color = Color.gray;
                SpecialBtnText.color = Color.gray;
                Normal.onClick.AddListener(() => { CardSpecialBehaviour.Instance.DoNormalAttack(); });
            }else{
                Normal.transform.GetChild(0).gameObject.GetComponent<Text>().text = "ATTACK";
                Special.interactable = true;
                SpecialBtnImage.color = Color.white;
                SpecialBtnText.color = Color.white;
                Special.onClick.AddListener(() => { CardSpecialBehaviour.Instance.DeciderOfSpecialAction(); });
                Normal.onClick.AddListener(() => { CardSpecialBehaviour.Instance.DoNormalAttack(); });
            }   

        }



    }


}
