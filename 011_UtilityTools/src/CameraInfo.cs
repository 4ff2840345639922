/*
 * Records camera setups as named entries. Save copies the transform's local position and rotation,
 * plus the Camera's projection settings, into an entry; Switch or the public Set apply an entry
 * back. When a CameraScreenAdapter is on the same object and isAdapter is true, Set hands size and
 * field of view to the adapter's ReInit instead of writing them. The Camera and the adapter are
 * each looked up once and then cached.
 */
using UnityEngine;

namespace UtilityTools
{
    public class CameraInfo : AbstractInformation<CameraInfo.Information>
    {
        [System.Serializable]
        public sealed class Information : InformationBase
        {
            public Vector3 localPosition;
            public Vector3 localEulerAngles;
            public bool orthographic;
            public float orthographicSize;
            public float fieldOfView;
            
            /// <summary>
            /// Copies every field except desc, so the target entry keeps its own name.
            /// </summary>
            public void SetInformation(Information information)
            {
                this.localPosition = information.localPosition;
                this.localEulerAngles = information.localEulerAngles;
                this.orthographic = information.orthographic;
                this.orthographicSize = information.orthographicSize;
                this.fieldOfView = information.fieldOfView;
            }
        }

        private Camera _camera;

        public override void Save(int index)
        {
            Transform tf = transform;
            Camera c = GetCamera();
            _list[index].localPosition = tf.localPosition;
            _list[index].localEulerAngles = tf.localEulerAngles;
            _list[index].orthographic = c.orthographic;
            _list[index].orthographicSize = c.orthographicSize;
            _list[index].fieldOfView = c.fieldOfView;
        }

        public override void Switch(int index)
        {
            // Calls the Information overload rather than the inherited Set(string), so the adapter
            // path applies by default.
            Set(_list[index]);
        }

        public override void Tween(int index)
        {
            Debug.Log("尝试Tween到" + _list[index].desc + ",如无效果,说明本组件暂不支持");
        }

        public void Set(CameraInfo.Information information, bool isAdapter = true)
        {
            Camera camera = GetCamera();
            Transform tf = transform;
            tf.localPosition = information.localPosition;
            tf.localEulerAngles = information.localEulerAngles;
            // The projection mode is always written directly; only size and field of view can pass
            // through the adapter.
            camera.orthographic = information.orthographic;
            CameraScreenAdapter adapter = GetScreenAdapter();
            // The adapter is tested with Unity's object bool check, so a missing or destroyed
            // adapter falls through to the else branch.
            if (adapter && isAdapter)
            {
                adapter.ReInit(information);
            }
            else
            {
                camera.orthographicSize = information.orthographicSize;
                camera.fieldOfView = information.fieldOfView;
            }
        }

        public override void CurveMover(int index)
        {
            Debug.Log("尝试CurveMover到" + _list[index].desc + ",如无效果,说明本组件暂不支持");
        }

        public Camera GetCamera()
        {
            // Unity's null check makes this retry GetComponent when no Camera was found earlier or
            // the cached one was destroyed.
            if (this._camera == null)
            {
                this._camera = this.GetComponent<Camera>();
            }

            return this._camera;
        }

        private CameraScreenAdapter _cameraScreenAdapter;

        public CameraScreenAdapter GetScreenAdapter()
        {
            if (_cameraScreenAdapter == null)
            {
                _cameraScreenAdapter = this.GetComponent<CameraScreenAdapter>();
            }

            return _cameraScreenAdapter;
        }
    }
}
