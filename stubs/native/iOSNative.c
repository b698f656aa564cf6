/* Stand-in for the iOS device's native side that the game's iOSPlatformUtils imports through
 * DllImport("__Internal"), and for the iOS player's UnitySendMessage. The device would show ads, Game
 * Center and the store; here each function does the plainest thing it would and prints one line. A
 * rewarded video "plays" at once: the reward, then the close, sent to the game as the player sends them.
 * Built by stubs/Stubs.csproj into lib__Internal.so beside the assemblies. */
#include <stdio.h>

typedef void (*SendMessageCallback)(const char *obj, const char *method, const char *value);

static SendMessageCallback sendMessage;
static int rewardNextVideo = 1;

static void say(const char *line, const char *a, const char *b)
{
    printf("[native] ");
    printf(line, a, b);
    printf("\n");
    fflush(stdout);
}

/* Handed over by the stand-in engine when it starts. */
void UnitySetSendMessage(SendMessageCallback callback) { sendMessage = callback; }

void UnitySendMessage(const char *obj, const char *method, const char *value)
{
    if (sendMessage)
        sendMessage(obj, method, value);
}

/* For tests: whether the next video watched to its end earns the reward (the user may close it early). */
void StubRewardNextVideo(int granted) { rewardNextVideo = granted; }

void ShowAlertDialog_(const char *msg, const char *bttext) { say("alert \"%s\" [%s]", msg, bttext); }
void InitAD_(void) { say("InitAD", "", ""); }
void InitBannerAD_(void) { say("InitBannerAD", "", ""); }
void ShowBannerAD_(int isBottom) { say("banner shown at the %s", isBottom ? "bottom" : "top", ""); }
void HideBannerAD_(void) { say("banner hidden", "", ""); }
void LoadScreenAD_(void) { say("LoadScreenAD", "", ""); }
void LoadRewardAD_(void) { say("LoadRewardAD", "", ""); }
void ShowScreenAD_(void) { say("full-screen ad shown", "", ""); }
int isNetworkAvailable_(void)
{
    say("the network is up", "", "");
    return 1;
}
void LoadCBScreenAD_(const char *adid, const char *appsign) { say("LoadCBScreenAD %s %s", adid, appsign); }

void LoadVGScreenAD_(const char *adid, const char *rewardPlacementid, const char *screenPlacementid)
{
    printf("[native] LoadVGScreenAD %s %s %s\n", adid, rewardPlacementid, screenPlacementid);
    fflush(stdout);
}

int HasRewardAD_(void)
{
    say("a rewarded video is ready", "", "");
    return 1;
}

void ShowRewardAD_(void)
{
    say("rewarded video played%s", rewardNextVideo ? "" : ", closed before the reward", "");
    if (rewardNextVideo)
        UnitySendMessage("CrossPlatform", "OnRewardVideoComplete", "");
    UnitySendMessage("CrossPlatform", "OnWaittingTaskFinished", "");
    rewardNextVideo = 1;
}

void RateGame_(const char *appid) { say("store page opened for rating: app %s", appid, ""); }
void LoginGameCenter_(void) { say("Game Center sign-in shown", "", ""); }

void PostScore_(int score, const char *leaderboardId)
{
    printf("[native] score %d posted to leaderboard %s\n", score, leaderboardId);
    fflush(stdout);
}

void ShowLeaderboard_(const char *leaderboardId) { say("leaderboard %s shown", leaderboardId, ""); }
void BuyItem_(const char *itemId) { say("BuyItem %s: not bought, unpaid", itemId, ""); }
void RestoreItems_(void) { say("RestoreItems: nothing to restore", "", ""); }
void GetAllPurchasableItems_(const char *items) { say("GetAllPurchasableItems %s", items, ""); }

void ShareGame_(const char *msg, const char *url, const char *img)
{
    printf("[native] share sheet: \"%s\" %s %s\n", msg, url, img);
    fflush(stdout);
}

void ShowWebView_(const char *url) { say("web view %s", url, ""); }
void GameSartupFinished_(void) { say("GameSartupFinished", "", ""); }
