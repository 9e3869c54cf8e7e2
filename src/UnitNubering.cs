/*
 * Shows a card's rank badge on an Image that is a child of the card. The sprite is picked once in
 * Start from the parent CardV2's UnitRank. Each LateUpdate then shows the image only while the
 * card is face up.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitNubering : MonoBehaviour
{
    public Sprite Nmbr1;
    public Sprite Nmbr2;
    public Sprite Nmbr3;
    public Sprite Nmbr4;
    public Sprite Nmbr5;
    public Sprite Nmbr6;
    public Sprite Nmbr7;
    public Sprite Nmbr8;
    public Sprite Nmbr9;
    public Sprite Nmbr10;
    public Sprite Flag;
    public Sprite Bomb;

    public Image thisSpriteRenderer;
    public CardV2 Parent;


    void Awake()
    {
        thisSpriteRenderer = GetComponent<Image>();
        // The parent must carry a CardV2, since SetSprite and LateUpdate read it directly.
        Parent = this.transform.parent.GetComponent<CardV2>();
    }

    void Start()
    {
        // The sprite is set only here, so a rank change after Start does not change it.
        SetSprite();
    }

    public void LateUpdate()
    {
        if (Parent.CurrentFace == CardFace.FaceUp)
        {
            thisSpriteRenderer.enabled = true;
        }
        else
        {
            thisSpriteRenderer.enabled = false;
        }


    }

    private void SetSprite()
    {
        // Numbered sprites follow rank order: SPY gets 1, SCOUT 2 and so on up to MARSHAL 10. FLAG
        // and BOMB have their own sprites, and any rank not listed keeps the Image's current
        // sprite.
        switch (Parent.UnitRank)
        {
            case UnitRankInnumbers.FLAG:
                thisSpriteRenderer.sprite = Flag;
                break;
            case UnitRankInnumbers.SPY:
                thisSpriteRenderer.sprite = Nmbr1;
                break;
            case UnitRankInnumbers.SCOUT:
                thisSpriteRenderer.sprite = Nmbr2;
                break;
            case UnitRankInnumbers.MINER:
                thisSpriteRenderer.sprite = Nmbr3;
                break;
            case UnitRankInnumbers.SERGEANT:
                thisSpriteRenderer.sprite = Nmbr4;
                break;
            case UnitRankInnumbers.LIEUTENANT:
                thisSpriteRenderer.sprite = Nmbr5;
                break;
            case UnitRankInnumbers.CAPTAIN:
                thisSpriteRenderer.sprite = Nmbr6;
                break;
            case UnitRankInnumbers.MAJOR:
                thisSpriteRenderer.sprite = Nmbr7;
                break;
            case UnitRankInnumbers.COLONEL:
                thisSpriteRenderer.sprite = Nmbr8;
                break;
            case UnitRankInnumbers.GENERAL:
                thisSpriteRenderer.sprite = Nmbr9;
                break;
            case UnitRankInnumbers.MARSHAL:
                thisSpriteRenderer.sprite = Nmbr10;
                break;
            case UnitRankInnumbers.BOMB:
                thisSpriteRenderer.sprite = Bomb;
                break;
        }
    }

}
