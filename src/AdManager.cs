/*
 * Wraps the Google Mobile Ads API behind a scene singleton. Start initializes the SDK with AppID
 * and loads an interstitial at once. RequestVideo shows that interstitial if it is ready, or
 * reloads it if not. Banners are created on demand by RequestBanner and torn down by
 * DestroyBanner.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdManager : MonoBehaviour
{
    public string AppID, BannerID, VideoID;

    /// <summary>
    /// Set in Awake, so it is available from other scripts' Start; a second AdManager would
    /// overwrite it.
    /// </summary>
    public static AdManager Instance { get; set; }

    public BannerView bannerView;
    private InterstitialAd interstitial;

    private void Start()
    {
        MobileAds.Initialize(AppID);
        LoadVideo();
    }

    private void Awake()
    {
        Instance = this;
    }

    [ContextMenu("Banner Show")]
    public void RequestBanner()
    {
        bannerView = new BannerView(BannerID, AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    public void DestroyBanner()
    {
        bannerView.Hide();
        bannerView.Destroy();
    }

    public void LoadVideo()
    {
        // Disposes the previous ad object before a new one replaces the field, so LoadVideo can be
        // called repeatedly.
        if(interstitial != null)
            interstitial.Destroy();

        interstitial = new InterstitialAd(VideoID);
        interstitial.LoadAd(CreateAdRequest());
    }

    AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    public void RequestVideo()
    {
        if (interstitial.IsLoaded())
            interstitial.Show();
        else
        {
            print("Interstitial is not ready yet");
            interstitial.LoadAd(CreateAdRequest());
        }
    }
}
