/*
 * Touchable tutorial overlay whose two hint markers trade places to match the player's control
 * layout. Their starting local positions are captured once, by Start or by the first Activate,
 * whichever comes first. Touching it tells the master scene controller to skip the tutorial.
 */
using UnityEngine;

public class Tutorial : Touchable
{
    [SerializeField]
    private Transform actionSide;

    [SerializeField]
    private Transform jumpSide;

    private Vector3 defaultActionSidePosition;

    private Vector3 defaultJumpSidePosition;

    private bool initialized;

    public override void Activate()
    {
        // Activate can run before Start, so the default positions are captured here if needed.
        if (!initialized)
            Initialize();

        if (PlayerFlags.SwappedControls)
        {
            actionSide.localPosition = defaultJumpSidePosition;
            jumpSide.localPosition = defaultActionSidePosition;
        }
        else
        {
            actionSide.localPosition = defaultActionSidePosition;
            jumpSide.localPosition = defaultJumpSidePosition;
        }
    }

    private void Initialize()
    {
        initialized = true;
        defaultActionSidePosition = actionSide.localPosition;
        defaultJumpSidePosition = jumpSide.localPosition;
    }

    private void Start()
    {
        if (initialized)
            return;

        Initialize();
    }

    public override void Touch()
    {
        base.Touch();
        MasterSceneController.Instance.OnSkipTutorial();
    }
}
