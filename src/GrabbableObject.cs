/// <summary>
/// Lets a Rigidbody object be held at a point and thrown. Grab moves it to the held layer, ignores
/// collisions with the player's collider, and switches off gravity with heavy damping. FixedUpdate
/// then steers its velocity and rotation toward holdTarget. Drop restores the dropped layer,
/// gravity and light damping, applies the throw impulse and, 0.15 seconds later, lets it collide
/// with the player again.
/// </summary>
[UnityEngine.RequireComponent(typeof(UnityEngine.Rigidbody))]
public class GrabbableObject : UnityEngine.MonoBehaviour {
    [UnityEngine.HeaderAttribute("Слои")]
    [UnityEngine.SerializeField()]
    private string heldLayerName = "Default";
    [UnityEngine.SerializeField()]
    private string droppedLayerName = "Ground";
    [UnityEngine.HeaderAttribute("Настройки удержания")]
    [UnityEngine.SerializeField()]
    private float followSpeed = 20f;
    [UnityEngine.SerializeField()]
    private float rotationSpeed = 10f;
    private UnityEngine.Rigidbody rb;
    private UnityEngine.Collider itemCollider;
    private UnityEngine.Transform holdTarget;
    private bool isGrabbed = false;
    public bool IsGrabbed {
        get {
            return this.isGrabbed;
        }
    }
    private void Awake() {
        this.rb = this.GetComponent<UnityEngine.Rigidbody>();
        this.itemCollider = this.GetComponent<UnityEngine.Collider>();
        int droppedLayer = UnityEngine.LayerMask.NameToLayer(this.droppedLayerName);
        // NameToLayer returns -1 for a layer name not defined in the project; in that case the
        // object keeps its current layer.
        if ((droppedLayer != -1)) {
            this.gameObject.layer = droppedLayer;
        }
    }
    public void Grab(UnityEngine.Transform holdPoint, UnityEngine.Collider playerCollider) {
        this.holdTarget = holdPoint;
        this.isGrabbed = true;
        // A pending re-enable from an earlier drop must not bring back collision while held.
        this.StopAllCoroutines();
        int heldLayer = UnityEngine.LayerMask.NameToLayer(this.heldLayerName);
        if ((heldLayer != -1)) {
            this.gameObject.layer = heldLayer;
        }
        if (((playerCollider != null) 
                    && (this.itemCollider != null))) {
            UnityEngine.Physics.IgnoreCollision(this.itemCollider, playerCollider, true);
        }
        // With gravity off and damping at 10, the body moves only by the velocity set in
        // FixedUpdate and stops drifting quickly.
        this.rb.useGravity = false;
        this.rb.linearDamping = 10f;
        this.rb.angularDamping = 10f;
    }
    public void Drop(UnityEngine.Vector3 throwForce, UnityEngine.Collider playerCollider) {
        this.isGrabbed = false;
        this.holdTarget = null;
        int droppedLayer = UnityEngine.LayerMask.NameToLayer(this.droppedLayerName);
        if ((droppedLayer != -1)) {
            this.gameObject.layer = droppedLayer;
        }
        this.rb.useGravity = true;
        this.rb.linearDamping = 0.05f;
        this.rb.angularDamping = 0.05f;
        // Impulse mode applies the force as an instant change in momentum, so the effect of a
        // given throwForce depends on the body's mass.
        this.rb.AddForce(throwForce, UnityEngine.ForceMode.Impulse);
        // The short delay lets the thrown object move away from the player before collisions
        // between them are restored.
        this.StartCoroutine(this.ReenableCollisionRoutine(playerCollider, 0.15f));
    }
    private System.Collections.IEnumerator ReenableCollisionRoutine(UnityEngine.Collider playerCollider, float delay) {
        yield return new UnityEngine.WaitForSeconds(delay);
        if (((playerCollider != null) 
                    && (this.itemCollider != null))) {
            UnityEngine.Physics.IgnoreCollision(this.itemCollider, playerCollider, false);
        }
    }
    private void FixedUpdate() {
        if (((this.isGrabbed == false) 
                    || (this.holdTarget == null))) {
            return;
        }
        UnityEngine.Vector3 direction = (this.holdTarget.position - this.transform.position);
        // Velocity is proportional to the remaining gap: 0.5 units away at the default followSpeed
        // of 20 gives 10 units per second, slowing as the object closes in.
        this.rb.linearVelocity = (direction * this.followSpeed);
        // Each physics step covers fixedDeltaTime times rotationSpeed of the remaining turn, e.g.
        // 0.02 × 10 = 20 percent at the default 50 Hz step.
        this.transform.rotation = UnityEngine.Quaternion.Slerp(this.transform.rotation, this.holdTarget.rotation, (UnityEngine.Time.fixedDeltaTime * this.rotationSpeed));
    }
}
