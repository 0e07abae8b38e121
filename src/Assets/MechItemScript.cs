/*
 * Shows one full mech model in a carousel. InitData borrows the prefab from the pool, parents it
 * under mech_root, sets ignoreUpdate, disables its 2D collider, colors the name by quality and
 * places items 290 units apart. SetMechShow switches between the centered look and the background
 * look through sort order, animator speed and the name. ScrollToThis centers the item and notifies
 * PanelMechControler. SetCharacterState only records the state.
 */
using UnityEngine;


public class MechItemScript : MonoBehaviour
{
    public int m_id;
    public MechIconScript.CHARACTER_STATE m_characterflag { get; set; }
    public UILabel mech_name;
    public Transform mech_root;
    private Transform mechTransform;

    private MechData m_MechData;
    private Mech mech;

    // Use this for initialization
    public void InitData(int id, MechData characterData, MechIconScript.CHARACTER_STATE characterflag)
    {
        m_id = id;
        m_MechData = characterData;
        mech_root.DestroyAllChild();
        mechTransform = PoolManager.Instance.BorrowResource(m_MechData.PrefabPath).transform;
        mech_root.AttachChild(mechTransform, true);
        mechTransform.localPosition = Vector3.zero;
        mech = mechTransform.GetComponent<Mech>();
        mech.ignoreUpdate = true;
        var collider = mechTransform.GetComponent<BoxCollider2D>();
        if (collider != null)
            collider.enabled = false;
        mech_name.text = string.Empty;
        // Offset by one, so Quality 1 reads entry 2 of each gradient array.
        mech_name.gradientTop = GlobalText.WeaponNameTopColor[characterData.Quality + 1];
        mech_name.gradientBottom = GlobalText.WeaponNameBottomColor[characterData.Quality + 1];
        // For example, id 3 gives x = 870.
        this.transform.localPosition = new Vector3(290 * m_id, 0, 0);
        SetCharacterState(characterflag);
    }

    public void ScrollToThis()
    {
        UIPanel p = transform.parent.parent.GetComponent<UIPanel>();
        if (p != null)
        {
            UIScrollView sw = p.GetComponent<UIScrollView>();
            // The negated item position in panel space is the panel offset that centers this item.
            Vector3 co = -p.cachedTransform.InverseTransformPoint(transform.position);
            if (!sw.canMoveHorizontally) co.x = p.cachedTransform.localPosition.x;
            if (!sw.canMoveVertically) co.y = p.cachedTransform.localPosition.y;
            SpringPanel.Begin(p.cachedGameObject, co, 6.0f);

            // Called as soon as the spring starts.
            PanelMechControler.m_pIns.OnCenterCallback(gameObject);
        }
    }

    public void SetMechShow(bool isShow)
    {
        // Does nothing until InitData has found a Mech component.
        if (mech == null)
            return;

        var animator = mech.animator;
        if (isShow)
        {
            foreach (var spriteRenderer in mechTransform.GetComponentsInChildren<SpriteRenderer>())
            {
                spriteRenderer.sortingLayerName = "Characters";
                spriteRenderer.sortingOrder = 2;
            }
            if (animator != null)
            {
                animator.speed = 1;
            }
            // The name is shown only on the centered item.
            mech_name.text = m_MechData.Name;
        }
        else
        {
            foreach (var spriteRenderer in mechTransform.GetComponentsInChildren<SpriteRenderer>())
            {
                spriteRenderer.sortingLayerName = "Characters";
                spriteRenderer.sortingOrder = 0;
            }
            if (animator != null)
            {
                // Speed 0 holds the current frame.
                animator.speed = 0;
            }
            mech_name.text = string.Empty;
        }
    }

    void OnClick()
    {
        PanelMechControler.m_pIns.ScrollByID(m_id);
    }
    public void SetCharacterState(MechIconScript.CHARACTER_STATE characterflag)
    {
        // Only stored here, because the mech preview has no tinting.
        m_characterflag = characterflag;
    }
}
