/*
 * Moves a character toward points chosen with an on-screen joystick and makes a camera trail it on
 * a spring. Start stores the camera's offset from the character and sets the character's HumanBase
 * to be driven by a controller. Each Update first pulls the camera toward the character plus that
 * offset; then, while a finger is down, it grows a reach from the stick delta, turns the stick
 * direction through the camera and sends GoToPosition requests to the ActionBase.
 */
using UnityEngine;

public class JECharacterJoystickControl :  MonoBehaviour
{
    public UIJoystick touchController;

    public ActionBase characterActionController;
    public Camera followCamera;
    /// <summary>
    /// The camera-to-character offset taken once in Start, which the camera spring tries to keep.
    /// </summary>
    private Vector3 diff;

    public float sensitivity = 3;

    private bool firstTouch = true;
    private Vector2 initialTouchDelta;

    
    float  timeToMove;
    Vector3 newPosition;
    Vector3 lastRequestedPosition;


    Vector3 cameraVelocity = Vector3.zero;
    public float Stiffness = 40f;
    public float Damping = 400f;
    public float Mass = 100f;
    Vector3 desiredPosition;
    float deltaDistance;

	void Start () 
    {
        diff = followCamera.transform.position - characterActionController.gameObject.transform.position;
        HumanBase human = this.characterActionController.gameObject.GetComponent<HumanBase>();
        human.updateViaController = true;
	}


    void Update()
    {
        desiredPosition = characterActionController.gameObject.transform.position + diff;

        Vector3 displacement = followCamera.transform.position - desiredPosition;
        // With the default values, a 1-unit offset at rest gives a force of -40, an acceleration
        // of -0.4 and, at the 0.03 dt cap, a velocity change of -0.012.
        Vector3 springForce = -Stiffness * displacement - Damping * cameraVelocity;
        Vector3 acceleration = springForce / Mass;
        float dt = Time.deltaTime;
        if (dt > 0.03f) dt = 0.03f;

        cameraVelocity += acceleration * dt;
        followCamera.transform.position += cameraVelocity;

        if (touchController == null)
        {
            return;
        }

        if (touchController.IsFingerDown())
        {
            if (firstTouch)
            {
                initialTouchDelta = touchController.deltaMove;
                firstTouch = false;
                // This seeds newPosition from the character so that its y stays the character's,
                // because the lines below overwrite only x and z.
                newPosition = characterActionController.gameObject.transform.position;
                deltaDistance = 0;
            }

            touchController.accumulatedDelta = true;
            Vector2 unitDelta = touchController.deltaMove;
            deltaDistance += unitDelta.magnitude * 0.1f;
            // Each frame adds a tenth of the stick delta, so a magnitude of 5 adds 0.5, and
            // holding builds the reach up to 2 × GridSpacing.
            deltaDistance = Mathf.Min(Globals.GridSpacing * 2, deltaDistance);

            unitDelta.Normalize();

            Debug.Log("(" + unitDelta.x + "," + unitDelta.y + ") " + deltaDistance);
            Vector3 dir = followCamera.transform.TransformDirection(new Vector3(unitDelta.x, 0, unitDelta.y));

            newPosition.x = characterActionController.gameObject.transform.position.x + deltaDistance * dir.x * Globals.GridSpacing;
            newPosition.z = characterActionController.gameObject.transform.position.z + deltaDistance * dir.z * Globals.GridSpacing;

            // timeToMove starts at zero, so the first held frame sends a request at once and later
            // ones go out at most every 0.1 seconds.
            this.timeToMove -= Time.deltaTime;
            if (this.timeToMove < 0.0f)
            {
                this.timeToMove = 0.1f;
                characterActionController.GoToPosition(newPosition);
                lastRequestedPosition = newPosition;
            }
        }
        else
        {
            // Letting go clears the reach so the next press starts close to the character.
            deltaDistance = 0;
        }
    }
}
