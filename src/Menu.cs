using UnityEngine;
using System.Collections;

/// <summary>
/// Base menu: owns the index and the section pane, raycasts clicks through the camera that sees its
/// buttons, and runs the handler named "Press" + the clicked button's type.
/// </summary>
public abstract class Menu : MonoBehaviour
{
    [SerializeField]
    private Camera menuCamera;

    [SerializeField]
    private MenuSectionPane sectionPane = new MenuSectionPane();

    private Button pressedButton;

    private bool sectionPaneVisible;

    protected abstract Index Index { get; }

    protected MenuSectionPane SectionPane
    {
        get { return sectionPane; }
    }

    /// <summary>
    /// The button under the current press; it hears the release. A press keeps the first button
    /// it found, so a second ray of the same press (MainMenu's slider camera) changes nothing.
    /// </summary>
    protected Button PressedButton
    {
        get { return pressedButton; }
        set
        {
            if (pressedButton == null || value == null)
            {
                pressedButton = value;
            }
        }
    }

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
        Index.Initialize(this);
        SectionPane.Initialize(this);
    }

    protected virtual void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            if (Physics.Raycast(menuCamera.ScreenPointToRay(Input.mousePosition), out hit, 500.0f) && hit.collider.CompareTag(Tag.Button))
            {
                ClickButton(PressedButton = hit.collider.GetComponent<Button>());
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            ReleaseButton();
        }

        // The pane reports its hiding itself; its showing is seen here, whoever opened a section.
        bool visible = SectionPane.CurrentSection != MenuSectionType.None;
        if (visible && !sectionPaneVisible)
        {
            OnSectionPaneVisible();
        }
        sectionPaneVisible = visible;
    }

    protected virtual void OnDisable()
    {
        // A menu closed by its own button never sees that button's release.
        ReleaseButton();
    }

    private void ReleaseButton()
    {
        if (PressedButton != null)
        {
            PressedButton.OnManualMouseUp();
            PressedButton = null;
        }
    }

    /// <summary>
    /// Index buttons are clicked through the index, one at a time; any other button handles the
    /// press itself and its result picks the sprite. Then the menu's handler for the type runs.
    /// </summary>
    protected void ClickButton(Button button)
    {
        // Only the press's first button is clicked.
        if (button != PressedButton)
        {
            return;
        }

        if (Index.ContainsButton(button))
        {
            Index.ClickButton(button);
        }
        else
        {
            button.SetClicked(button.OnManualMouseDown());
        }

        SendMessage("Press" + button.Type, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Activate()
    {
        gameObject.SetActive(true);
    }

    protected void PressIndex()
    {
        PressedButton.SetClicked(Index.Toggle());
    }

    protected virtual void PressRide()
    {
        StartCoroutine(SlideAway());
    }

    protected virtual void PressStore()
    {
        SectionPane.ToggleSection(MenuSectionType.Store);
    }

    protected virtual IEnumerator SlideAway()
    {
        SectionPane.Hide();
        yield return StartCoroutine(Index.SlideOffscreen());
    }

    protected virtual IEnumerator SlideBack()
    {
        yield return StartCoroutine(Index.SlideOnscreen());
    }

    public virtual void OnSectionPaneHidden()
    {
    }

    public virtual void OnSectionPaneVisible()
    {
    }
}
