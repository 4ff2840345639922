/*
 * Keeps objects from sliding under a banner ad strip at the top of the screen. Start converts the
 * banner's dp size to pixels, sizes and places this UI rect over the strip, and records its lower
 * corners. The positioning methods project a world point to screen space, push it down by any
 * overlap with the strip, and project it back. They change nothing unless IsTest is set or the
 * channel is ZHIHU.
 */
using UnityEngine;
using UnityEngine.UI;
using Talmenix.Uno;
namespace Talmenix.GoogleBannerLimit{
public class LimitAD : MonoSingleton<LimitAD>
{
    
    public bool IsShow=false;
    public bool IsTest;



/// <summary>
/// The banner's width and height in dp, which Start turns into pixels and 768-high reference units.
/// </summary>
public float LRDp=320;//左右
public float UDDp=50;//上下

    Canvas _canvas;
    Camera _camera;
	public bool _isTestShowAd = false;

    protected override void OnAwake()
    {
        base.OnAwake();
        _canvas=this.GetComponentInParent<Canvas>();
        _camera=_canvas.worldCamera;
        _image=GetComponent<Image>();
    }
    float _udPx;
    float _udSize;

    float _lrPx;
    float _lrSize;


    RectTransform _rectTransform;
    Vector2 _screenLeftDown;
    Vector2 _screenRightDown;
    Image _image;
    float _checkTime;
    private void Start()
    {
        if (_isTestShowAd)UNI.Ads.BannerADShow();
        Debug.LogError(Screen.width + "   " + Screen.height + "   " + Screen.dpi);
        _rectTransform=GetComponent<RectTransform>();
        // The dp size is converted to pixels with dpi/160 and then rescaled to a 768-unit
        // reference height: at 480 dpi, 50 dp is 150 px, and on a 1920 px screen 150/1920*768
        // gives 60.
        _udPx=UDDp*(Screen.dpi/160);
        _udSize=_udPx/Screen.height*768;
        _lrPx=LRDp*(Screen.dpi/160);
        _lrSize=_lrPx/Screen.height*768;

        Vector2 pos = new Vector2(Screen.width / 2f, Screen.height-_udPx / 2);
        Vector3 worldpos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(_rectTransform, pos, _camera, out worldpos))
        {
            _rectTransform.position = worldpos;
        }      
        
        Vector2 sizeDelta = _rectTransform.sizeDelta;
        sizeDelta.x = _lrSize;
        sizeDelta.y = _udSize;
        _rectTransform.sizeDelta = sizeDelta;
        // Both corners lie on the strip's lower edge, which CalculatOffsetY treats as a ceiling;
        // their x values bound the strip horizontally.
        _screenLeftDown = new Vector2(Screen.width / 2f - _lrPx / 2, Screen.height - _udPx);
        _screenRightDown = new Vector2(Screen.width / 2f + _lrPx / 2, Screen.height - _udPx);
        _image.enabled=IsShow;
        transform.GetChild(0).gameObject.SetActive(IsShow);
        _camera.enabled=IsShow;
    }
    void Update()
    {
        // Only in test mode on a debug build, and at most every two seconds, the visuals follow
        // whether the banner is actually shown.
        if(IsTest&&BasicEntry.Ins.IsDebugBuild()&&Time.realtimeSinceStartup-_checkTime>2)
        {
            _checkTime=Time.realtimeSinceStartup;
            bool isShow=(UNI.Ads.BannerADIsShown());
            _image.enabled=isShow;
            transform.GetChild(0).gameObject.SetActive(isShow);
            _camera.enabled=isShow;
        }
    }

    public Vector3 Calculat2DPos(Vector3 worldPos,RectTransform rectTra,Camera camera)
    {
        if(!IsTest&&BasicEntry.Ins.Channel()!=Talmenix.Uno.Internal.BabyChannel.ZHIHU)  return worldPos;
            
        Vector3 screenpos = camera.WorldToScreenPoint(worldPos);

        // Half the rect's size in screen pixels: on a 1920 px screen, a 100-unit rect at scale 1
        // gives 1920/768*50 = 125.
        float screenY=Screen.height/768f*rectTra.rect.size.y/2*rectTra.localScale.y;
        float screenX=Screen.height/768f*rectTra.rect.size.x/2*rectTra.localScale.x;
        screenpos.y = CalculatOffsetY(screenpos,screenY,screenX);
        worldPos = camera.ScreenToWorldPoint(screenpos);

        return worldPos;
    }
//x居中
    public Vector3 CalculatPos(Vector3 worldPos,Vector3 upPos,Camera camera=null,float screenX=0)
    {
        if(!IsTest&&BasicEntry.Ins.Channel()!=Talmenix.Uno.Internal.BabyChannel.ZHIHU)  return worldPos;
        if(camera==null)    camera=Camera.main;

        Vector3 screenpos = camera.WorldToScreenPoint(worldPos);
        Vector3 upScreenpos = camera.WorldToScreenPoint(upPos);
        // The half-height is the screen distance to upPos, and screenX is passed through unscaled,
        // unlike the overload below.
        float screenY=upScreenpos.y-screenpos.y;
        screenpos.y = CalculatOffsetY(screenpos,Mathf.Abs(screenY),screenX);
        worldPos = camera.ScreenToWorldPoint(screenpos);

        return worldPos;
    }
    public Vector3 CalculatPos(Vector3 worldPos, Camera camera=null, float screenX=0,float screenY=0)
    {
        if(!IsTest&&BasicEntry.Ins.Channel()!=Talmenix.Uno.Internal.BabyChannel.ZHIHU)  return worldPos;
        if(camera==null)    camera=Camera.main;

        Vector3 screenpos = camera.WorldToScreenPoint(worldPos);
        screenpos.y = CalculatOffsetY(screenpos,screenY*Screen.height/768f,screenX*Screen.height/768f);
        worldPos = camera.ScreenToWorldPoint(screenpos);

        return worldPos;
    }

    public float CalculatOffsetY(Vector2 pos,float screenY,float screenX=0)
    {
        if(!IsTest&&BasicEntry.Ins.Channel()!=Talmenix.Uno.Internal.BabyChannel.ZHIHU)  return pos.y;

        // The returned y is lowered by however far pos.y+screenY rises above the strip's edge.
        // With a zero screenX the push always applies; otherwise it applies only when
        // pos.x±screenX overlaps the strip's x range. For example, with the edge at 1770, pos.y
        // 1750 and screenY 50, upY is 1800, so 1720 is returned.
        float maxUpY=pos.y;
        float upY=pos.y+screenY;

        float minXy=pos.x-screenX;
        float maxXy=pos.x+screenX;
        if(upY>_screenRightDown.y)
        {
            if(Mathf.Abs(screenX)<0.01f&&Mathf.Abs(screenX)<0.01f)
                maxUpY-= upY-_screenRightDown.y;
            else if(maxXy>_screenLeftDown.x&&minXy<_screenRightDown.x)
                maxUpY-= upY-_screenRightDown.y;
        }

        return maxUpY;
    }
}
}
