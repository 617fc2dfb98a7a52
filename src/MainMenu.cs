/*
 * Runs the main menu: mouse clicks are raycast from the slider camera and go either to a tagged
 * Button or to dragging that camera, and section changes go through the section pane. The logo
 * slides in step with the base menu's slides, between the position recorded in Awake and
 * logoHiddenPosition, so Awake has to run before any slide back. Leaving the menu runs the base
 * slide, then the logo slide, and only then activates the Master scene.
 */
using UnityEngine;
using System.Collections;

#pragma warning disable 168, 219
public class MainMenu : Menu
{
    [SerializeField]
    private Index index;

    [SerializeField]
    private Button tutorialCheckBox;

    [SerializeField]
    private Transform logo;
    [SerializeField]
    private Vector3 logoHiddenPosition;
    /// <summary>
    /// Read from the logo's scene position in Awake; both slide-back paths return the logo to this
    /// point.
    /// </summary>
    private Vector3 logoDefaultPosition;

    [SerializeField]
    private Transform background;

    [SerializeField]
    private SliderCamera sliderCamera;

    public Transform Logo
    {
        get { return logo; }
    }

    protected override Index Index
    {
        get { return index; }
    }

    public override void Activate()
    {
        StartCoroutine(SlideBack());
    }

    public void Activate(MenuSectionType sectionType)
    {
        // The sections are refreshed before either branch, so the Home path and the pane path both
        // see current section states.
        MenuSceneController.Instance.Menu.UpdateSections();
        // Home runs the full SlideBack coroutine. Any other section is opened in the pane, and
        // only the logo slides back before the index is shown.
        if (sectionType == MenuSectionType.Home)
        {
            Activate();
        }
        else
        {
            SectionPane.ToggleSection(sectionType);
            StartCoroutine(Utils.Slide(logo, logoDefaultPosition, 3.0f, 3.0f));

            Index.SetVisible(true);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Until this runs the field stays Vector3.zero, and a slide back would send the logo to
        // the origin.
        logoDefaultPosition = logo.position;
    }

    private void LoadTutorialToggle()
    {
        // On first run the preference has never been stored, so it is written as true and the
        // checkbox starts ticked.
        if (!PlayerPreferenceExtension.IsSet(PlayerPreference.ShowTutorial))
        {
            PlayerPreferenceExtension.SetBool(PlayerPreference.ShowTutorial, true);
        }

        tutorialCheckBox.Clicked = PlayerPreferenceExtension.GetBool(PlayerPreference.ShowTutorial);
        // The texture is redrawn after Clicked is set, so the checkbox shows the stored value and
        // not its previous state.
        tutorialCheckBox.UpdateTexture();
    }

    public override void OnSectionPaneHidden()
    {
        Logo.GetComponent<SpriteRenderer>().color = Color.white;
    }

    public override void OnSectionPaneVisible()
    {
        // The logo is darkened while a section pane covers it; OnSectionPaneHidden sets it back to
        // white.
        Logo.GetComponent<SpriteRenderer>().color = new Color(0.16f, 0.02f, 0.02f);
    }

    private void PressBack()
    {
        SectionPane.ToggleSection(MenuSectionType.Store);
    }

    private void PressCloseNotifications()
    {
        // All four slider camera notifications are turned off together, whichever one is showing.
        sliderCamera.SetInsufficientFundsActive(false);
        sliderCamera.SetItemBoughtActive(false);
        sliderCamera.SetLoadingActive(false);
        sliderCamera.SetCouldNotConnectActive(false);
    }

    private void PressPlayTutorial()
    {
        // Stores the checkbox state; LoadTutorialToggle reads it back each time settings is
        // opened.
        PlayerPreferenceExtension.SetBool(PlayerPreference.ShowTutorial, tutorialCheckBox.Clicked);
    }

    private void PressSettings()
    {
        SectionPane.ToggleSection(MenuSectionType.Settings);
        // Loaded after toggling to settings, so the checkbox matches the stored preference every
        // time the section appears.
        LoadTutorialToggle();
    }

    private void PressStoreButton()
    {
    }

    private void PressStoreCurrency()
    {
        SectionPane.ToggleSection(MenuSectionType.StoreCurrency);
    }

    private void PressStoreEquip()
    {
    }

    private void PressStoreMultiplier()
    {
        SectionPane.ToggleSection(MenuSectionType.StoreMultiplier);
    }

    private void PressStoreSkins()
    {
        SectionPane.ToggleSection(MenuSectionType.StoreSkins);
    }

    private void PressStoreUnequip()
    {
    }

    private void PressSwapControls()
    {
    }

    protected override IEnumerator SlideAway()
    {
        yield return StartCoroutine(base.SlideAway());
        // Each yield waits for its coroutine to finish, so the Master scene is activated only
        // after the menu and the logo are fully away.
        yield return StartCoroutine(Utils.Slide(logo, logoHiddenPosition, 3.0f, 3.0f));
        SceneManager.Activate(SceneType.Master);
    }

    protected override IEnumerator SlideBack()
    {
        yield return StartCoroutine(base.SlideBack());
        yield return StartCoroutine(Utils.Slide(logo, logoDefaultPosition, 3.0f, 3.0f));
    }

    protected override void Update()
    {
        base.Update();

        // A left press casts a ray up to 500 units. A hit on a Button-tagged collider clicks that
        // Button, and any other hit makes the camera follow the mouse. A miss does nothing, and
        // releasing the button stops the following.
        if (Input.GetMouseButtonDown(0))
        {
            Ray clickRay = sliderCamera.Camera.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            if (Physics.Raycast(clickRay, out hit, 500.0f))
            {
                if (hit.collider.CompareTag(Tag.Button))
                {
                    // The assignment stores the Button in PressedButton and passes the same
                    // reference to ClickButton.
                    ClickButton(PressedButton = hit.collider.GetComponent<Button>());
                }
                else
                {
                    sliderCamera.FollowMouse();
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            sliderCamera.StopFollowing();
        }
    }

    public void UpdateSections()
    {
        SectionPane.UpdateSections();
    }
}
