using UnityEngine;

/// <summary>
/// Base menu button. Its owner routes input through OnManualMouseDown/Up and sets the sprite state.
/// </summary>
public class Button : MonoBehaviour
{
    public Sprite ClickedTexture
    {
        get { return clickedTexture; }
        set { clickedTexture = value; }
    }

    public Sprite UnclickedTexture
    {
        get { return unclickedTexture; }
        set { unclickedTexture = value; }
    }

    public bool Clicked
    {
        get { return clicked; }
        // Does not refresh the sprite; SetClicked also updates the texture.
        set { clicked = value; }
    }
    [SerializeField]
    private Sprite clickedTexture;
    [SerializeField]
    private Sprite unclickedTexture;

    private bool clicked;
    [SerializeField]
    private ButtonType type;
    public ButtonType Type
    {
        get { return type; }
        set { type = value; }
    }

    /// <summary>
    /// Executes any code related to mouse down behavior. This is performed manually by checking
    /// which button was pressed. Should be overridden by child classes so that any special MouseDown
    /// behavior can be executed.
    /// </summary>
    /// <returns>
    /// Ret value is used for properly changing button sprite as appropriate. Mostly used for
    /// external store buttons(to know whether to display the product car or not), 
    /// but also generally used for switching to clicked texture on mouse down.
    /// </returns>
    public virtual bool OnManualMouseDown() { return true; }

    /// <summary>
    /// Executes any code realted to mouse up behavior. This is performed manually by checking
    /// which button was released(up). Should be overridden by child classes so they can act accordingly.
    /// </summary>
    public virtual void OnManualMouseUp() {}

    /// <summary>
    /// Call this to manually (re)set the clicked state of the item.
    /// </summary>
    public void SetClicked(bool clicked)
    {
        // Only swaps the sprite when the state actually changes.
        if (clicked != this.clicked)
        {
            this.clicked = clicked;
            UpdateTexture();
        }
    }

    public void UpdateTexture()
    {
        // With no clicked sprite, the sprite is never swapped.
        if (clickedTexture == null)
        {
            return;
        }
        // A SpriteRenderer must be on this object.
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();
        renderer.sprite = clicked ? clickedTexture : unclickedTexture;
    }
}
