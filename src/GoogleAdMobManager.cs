using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleAdMobManager : MonoSingleton<GoogleAdMobManager> {
    BannerView bannerView;
    InterstitialAd interstitial;
    AdRequest request;

    private string MyTestDeviceID = "YOUR_TEST_DEVICE_ID";
    private string NinjaJumperAdsID = "YOUR_BANNER_AD_UNIT_ID"; //3. 생성한 광고 유닛 ID
    private string requestInterstitialId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    void Start()
    {
        RequestBanner(); //배너 광고 요청

        RequestInterstitial(); //전면 광고 요청
    }

    /// <summary>
    /// bannerView exists only after Start has run RequestBanner.
    /// </summary>
    public void ShowBanner()
    {
        bannerView.Show();
    }

    public void HideBanner()
    {
        bannerView.Hide();
    }

    public void ShowInterstitial()
    {
        //전면광고 로드가 완료된 후 조건문 실행
        if (interstitial.IsLoaded())
        {
            interstitial.Show(); //전면 광고 보여주기
            RequestInterstitial();
        }
    }

    /// <summary>
    /// The null checks let this run even if Start never created the ads.
    /// </summary>
    public void AdsClear()
    {
        //광고 객체가 null 이 아닌 경우
        if (bannerView != null)
        {
            bannerView.Destroy(); //광고 삭제
        }

        if (interstitial != null)
        {
            interstitial.Destroy(); //광고 삭제
        }
    }

    /// <summary>
    /// A standard-size banner at the top of the screen; the simulator and the listed device are
    /// registered as test devices.
    /// </summary>
    void RequestBanner()
    {
        //(1) 배너 크기 및 위치 설정
        bannerView = new BannerView(NinjaJumperAdsID, AdSize.Banner, AdPosition.Top);

        //(2) 광고 요청을 위한 초기화 진행
        request = new AdRequest.Builder().AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice(MyTestDeviceID).Build();

        //(3) 배너 광고 보이기
        bannerView.LoadAd(request);
    }

    void RequestInterstitial()
    {
        //(1) 전면 광고 초기화
        interstitial = new InterstitialAd(requestInterstitialId);

        //(2) 전면 광고 요청 초기화
        AdRequest request = new AdRequest
            .Builder().AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice(MyTestDeviceID).Build();

        //(3) 전면 광고 로드하기
        interstitial.LoadAd(request);
    }
}
