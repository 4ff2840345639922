/*
 * While this UI element is being dragged, each drag event replaces its position with the one
 * LimitAD clamps below the banner strip, using the parent canvas's camera.
 */
using UnityEngine;
using Talmenix.Uno;
using UnityEngine.EventSystems;
namespace Talmenix.GoogleBannerLimit{
public class LimitDrag2D : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	//父节点必须是canvas，且不是预制体
	RectTransform _rectTransform;
	Canvas _canvas;
	bool _isDrag=false;


    float _upScreenY;
	private void Awake()
	{
		// The parent Canvas must have a worldCamera, because OnDrag passes that camera to the
		// screen projection.
		_canvas = GetComponentInParent<Canvas>();
        _rectTransform=GetComponent<RectTransform>();
	}
	void Start()
	{
        Vector2 sizeDelta = _rectTransform.rect.size;
        _upScreenY=Screen.height/768f*sizeDelta.y/2*_rectTransform.localScale.y;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		_isDrag=true;
	}
	public void OnDrag(PointerEventData eventData)
	{
		if(_isDrag)
		{
            transform.position=MonoSingleton<LimitAD>.Ins.Calculat2DPos(transform.position,_rectTransform,_canvas.worldCamera);
		}
	}


	public void OnEndDrag(PointerEventData eventData)
	{
		_isDrag=false;
	}

}
}
