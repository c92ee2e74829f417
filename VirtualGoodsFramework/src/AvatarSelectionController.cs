/*
 * Lets the player cycle through the avatar animations whose matching virtual good is owned, and
 * saves the choice when the screen is disabled. OnEnable rebuilds the owned list and starts at the
 * saved avatar. OnNextAvatar and OnPreviousAvatar wrap around the list and mark the choice as
 * dirty. OnDisable saves, logs and clears the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using VirtualGoodsFramework;

public class AvatarSelectionController : MonoBehaviour
{
  public PackedSprite   avatarSprite;

  /// <summary>
  /// Set by any step; OnDisable saves and logs only when it is true.
  /// </summary>
  bool    isDirty     = false;
  int     index       = 0;
  List<UVAnimation> availableAvatars = new List<UVAnimation>();

  void OnEnable() {
    string currentDoctorAvsatar = AvatarManager.CurrentDoctorAvatar();
    VirtualGood good;
    
    // collect all the anims that match our virtual goods
    foreach(UVAnimation anim in avatarSprite.animations) {
      good = VirtualGoodsManager.instance.FindGoodByName(anim.name);
      if (good != null && good.quantity > 0) {
        availableAvatars.Add(anim);
      }
    }

    // walk through the list that gets built to aquire the current frame and index
    int counter = 0;
    foreach (UVAnimation anim in availableAvatars) {
      if (anim.name == currentDoctorAvsatar) {
        index = counter;
        break;
      }
      counter++;
    }
    // index is in the owned list, so the animation is played by name.
    avatarSprite.PlayAnim(availableAvatars[index].name);
  }

  void OnDisable() {
    if (isDirty == true) {
      AvatarManager.SaveDoctorAvatar(availableAvatars[index].name);
      DataManager.instance.SavePlayer();
      isDirty = false;
      
      AnalyticsFacilitator analyticsFacilitator = AnalyticsFacilitator.instance;
      if (analyticsFacilitator != null) {
        Hashtable parameters = new Hashtable();
        parameters.Add("avatar-name", availableAvatars[index].name);
        analyticsFacilitator.LogEvent("avatar", parameters);
      }
        
    }
    // Cleared so the next OnEnable does not add the same animations twice.
    availableAvatars.Clear();
  }

  void OnNextAvatar() {
    isDirty = true;
    index++;
    // Wraps past the end: with 3 owned avatars, index 2 moves to 0.
    if (index == availableAvatars.Count) {
      index = 0;
    }
    avatarSprite.PlayAnim(availableAvatars[index].name);
  }

  void OnPreviousAvatar() {
    isDirty = true;
    index--;
    if (index < 0) {
      // Wraps below zero: with 3 owned avatars, index 0 moves to 2.
      index = availableAvatars.Count - 1;
    }
    avatarSprite.PlayAnim(availableAvatars[index].name);
  }
}
