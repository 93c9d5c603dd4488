using UnityEngine;

/// <summary>
/// Shows the platform's leaderboard and achievements, signing the player in first when needed.
/// </summary>
public class SocialService
{
    public static void ShowLeaderBoard()
    {
        SignIn(Social.ShowLeaderboardUI);
    }

    public static void ShowAchievement()
    {
        SignIn(Social.ShowAchievementsUI);
    }

    private static void SignIn(System.Action onSignedIn)
    {
        if (Social.localUser.authenticated)
        {
            onSignedIn();
        }
        else
        {
            Social.localUser.Authenticate(isSignedIn => {
                if (isSignedIn)
                {
                    onSignedIn();
                }
            });
        }
    }
}
