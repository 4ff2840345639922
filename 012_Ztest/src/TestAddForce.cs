using UnityEngine;

public class TestAddForce : MonoBehaviour
{
    public ForceMode CurForceMode;
    public Vector3 ForceValue;
    public Rigidbody CurRigidbody;
    public float Mass;
    public void AddForce()
    {
        // Mass and gravity are reapplied before every push, so inspector edits take effect on the
        // next call.
        CurRigidbody.mass = Mass;
        CurRigidbody.useGravity = true;
        CurRigidbody.AddForce(ForceValue, CurForceMode);
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
