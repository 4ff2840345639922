/*
 * Each LateUpdate, after ordinary Update movement, clamps this transform below the banner strip
 * through LimitAD.
 */
using UnityEngine;
using Talmenix.Uno;
namespace Talmenix.GoogleBannerLimit{
    public class LimitLateUpdate : MonoBehaviour
    {
		[Header("新的")]
		public float ScreenX=0;
		public float ScreenY=0;

		[Header("旧的")]
		public  Vector3 googleUpPos= new Vector3(0, 0, 0);//添加的向上偏移
	    public Camera LimitCamera;
		public  void Init(Vector3 pos,Camera camera=null)
		{
			googleUpPos=pos;
			LimitCamera=camera;
			if (camera == null)
                LimitCamera = Camera.main
				;
		}
		void LateUpdate()
		{
			// If there is no camera, the frame is skipped while Camera.main is fetched.
			if(LimitCamera==null)
			{
				LimitCamera=Camera.main; 
				return;
			}
			var pos = transform.position;
			// A nonzero googleUpPos selects the offset-point overload; otherwise ScreenX and
			// ScreenY act as half-extents in 768-reference units.
			if (googleUpPos != Vector3.zero)
				pos = MonoSingleton<LimitAD>.Ins.CalculatPos(pos, pos + googleUpPos, LimitCamera, ScreenX);
			else
				pos = MonoSingleton<LimitAD>.Ins.CalculatPos(pos,LimitCamera,ScreenX, ScreenY);
			transform.position = pos;
		}
    }

}
