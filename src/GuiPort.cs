/*
 * Port panel: on activation it logs the view, hides the banner, subscribes to money changes and
 * refreshes title, camera and music; SetSail turns the ship to the port's facing and switches to
 * the sail panel.
 */
using UnityEngine;

public class GuiPort : MonoBehaviour 
{
    public UILabel title;
    public GameObject sail;

    public AudioClip music;
    public AudioClip sailMusic;

    protected void Awake()
    {
        useGUILayout = false;
    }

    protected void Activate()
    {
        Google.analytics.logPageView("Port");

        // Subscribed on every activation; OnDisable removes it when the panel is deactivated.
        Messenger<Controller>.AddListener("ControllerMoneysChanged", updatePort);
        AdMobAdapter.hideBanner(true);

        Controller.Run(updatePort);
    }

    protected void OnDisable()
    {
        Messenger<Controller>.RemoveListener("ControllerMoneysChanged", updatePort);
    }

    private void updatePort(Controller controller)
    {
        title.text = controller.port.title;
        // Unit vector from port to ship plus one up, e.g. a ship due east at port height gives
        // (1,1,0), placing the camera at (30,30,0) from the port.
        var dl = (controller.ship.position - controller.port.transform.position).normalized + Vector3.up;
        var camera = CameraOperator.Get();
        camera.look = controller.port.transform.position;
        camera.point = camera.look + dl * 30f;
        // A port's own music is used before the default clip.
        if (controller.port.music)
        {
            Music.PlayMusic(controller.port.music);
        }
        else
        {
            Music.PlayMusic(music);
        }
    }

    public void SetSail()
    {
        Google.analytics.logButtonEvent("Set Sail from port");
        var controller = Controller.sharedController;
        if (controller)
        {
            var direction = controller.port.transform.forward;
            // The vertical part is dropped so the ship is set level along the port's horizontal
            // facing.
            direction.y = 0f;
            controller.ship.transform.rotation = Quaternion.LookRotation(direction);
            Music.PlayMusic(sailMusic);
            GuiPanels.ShowPanel(sail);
        }
    }
}
