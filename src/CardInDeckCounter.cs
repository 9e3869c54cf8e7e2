/*
 * Every frame writes the deck size of the Player or AI side, chosen by Owner, into the Text on
 * this object's first child; any other Owner value leaves the text unchanged.
 */
using UnityEngine.UI;
using UnityEngine;


public class CardInDeckCounter : MonoBehaviour
{
    public GameObject Collection;
    Text CountText;

    [SerializeField]
    private TurnState Owner;
   


    void Awake()
    {
        CountText = transform.GetChild(0).GetComponent<Text>();
        
    }



    void Update()
    {
        if(Owner == TurnState.Player){
            CountText.text = GameHandlerV2.Instance.Player1.Deck.GameObjects.Count.ToString();
        }else if(Owner == TurnState.AI){
            CountText.text = GameHandlerV2.Instance.Player2.Deck.GameObjects.Count.ToString();

        }
            

    }


}
