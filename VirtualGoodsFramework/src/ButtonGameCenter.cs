/*
 * Message handlers that open the all-time leaderboard or the achievements view through
 * GameCenterBinding.
 */
using UnityEngine;

public class ButtonGameCenter : MonoBehaviour {
  public float  delay = .5f;

  private void OnGameCenterShowLeaderboards() {
    GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.AllTime);
  }
  
  private void OnGameCenterShowAchievements() {
    GameCenterBinding.showAchievements();
  }
}
