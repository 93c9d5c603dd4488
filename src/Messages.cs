/*
 * Holds the user-facing English strings for menus, scores, purchases, sharing, permissions and
 * ads. The fields are static but neither const nor readonly, so any code can overwrite one at
 * runtime and every later reader sees the new text.
 */
using UnityEngine;

public class Messages
{
    /// <summary>
    /// Fields are grouped by the initial letter of their name, roughly alphabetically; put new
    /// entries in the matching group.
    /// </summary>
    public static string avg = "AVERAGE";
    public static string access_permission = "Access Permission";
    public static string accept = "ACCEPT";
    public static string best_score = "BEST SCORE";
    public static string best = "BEST";

    public static string cancel = "CANCEL";
    public static string congratulation = "CONGRATULATION!";
    
    /// <summary>
    /// The currency name is upper case, like the other button and heading labels.
    /// </summary>
    public static string currency = "RUBY";
    public static string challenge = "CHALLENGE";
    public static string connect = "CONNECT";
    /// <summary>
    /// This is a complete share message with a hashtag and a download link, stored as fixed text
    /// rather than built from settings.
    /// </summary>
    public static string download_this_amazing_game = "#BumbleUP is so much FUN!!!Download this amazing game! https://download.example/game";

    public static string exit = "EXIT";
    public static string game_over = "GAME OVER";
    public static string game_played = "GAME PLAYED";
    public static string game_modes = "GAME MODES";

    public static string invite_your_friends = "INVITE";
    /// <summary>
    /// Sentence-case strings like this one are full prompts, while the upper-case ones are short
    /// labels.
    /// </summary>
    public static string if_you_like_this_game = "If you like the game, would you please leave a review?";
    public static string just_managed_a_score = "Just managed a score in #dropple of 100! Download the game at https://download.example/game";
    public static string language = "LANGUAGE";
    public static string later = "LATER";
    public static string more_games = "MORE GAMES";
    public static string no = "NO";
    public static string new_hs = "NEW";
    public static string new_record = "NEW RECORD!";

    /// <summary>
    /// Explains the storage permission request needed to attach a screenshot when sharing.
    /// </summary>
    public static string needs_read_write = "Bumble UP needs read and write permission to include screenshot in your share message.";

    public static string oops = "OOPS!";
    public static string ok = "OK";

    public static string paused = "PAUSED";
    public static string purchase = "PURCHASE";

    public static string quit_game = "QUIT THE GAME?";

    public static string rate = "RATE";
    public static string resume = "RESUME";
    public static string resume_game = "RESUME GAME?";
    public static string removed_all_ad = "Removed all ADS!!";
    public static string restored_all_items = "Restored all items!";

    public static string score = "SCORE";
    public static string stats = "STATS";
    public static string settings = "SETTINGS";
    public static string share = "SHARE";
    public static string share_anyway = "SHARE ANYWAY";
    public static string shared_title = "#BumbleUP";
    public static string successfully_purchased = "Successfully Purchased";

    public static string tap = "TAP";
    public static string total_score = "TOTAL SCORE";
    public static string time_spent = "TIME SPENT";
    public static string tutorial = "TUTORIAL";
    /// <summary>
    /// Each of the network, purchase and restore failure messages ends with a retry prompt.
    /// </summary>
    public static string there_was_a_problem_connection_to_the_network = "There was a problem connecting to the network! Try again.";
    public static string there_was_a_problem_during_purchase = "There was a problem during purchase! Please try again.";
    public static string there_was_a_problem_during_restore_purchase = "There was a problem during restore purchase! Please try again.";
    public static string these_rubies_are = "These rubies are yours!";

    /// <summary>
    /// There are two cancelled-video notices: one for a lost bonus life and one for lost currency
    /// rewards.
    /// </summary>
    public static string video_stopped_by_user = "Video cancelled - No bonus life acquired";
    public static string video_stopped_by_user_in_incentive_bonus = "Video cancelled - No rubies acquired!";

    /// <summary>
    /// Prompts the player to share a good score.
    /// </summary>
    public static string wow_panda = "Great score! Let your buddies know about it by sharing now!";

    public static string yes = "YES";
    public static string you = "YOU";
    public static string send_gift = "SEND GIFT";
}
