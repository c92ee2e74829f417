using UnityEngine;
using VirtualGoodsFramework;

/// <summary>
/// Base class so that subclasses of AwardXPTrigger have easy
/// access to a member function to award XP. This also provides
/// a common interface for all triggers
/// </summary>
public abstract class AwardXPTrigger : MonoBehaviour
{
    /// <summary>
    /// Routes achievement XP through the Doctor singleton, which must exist when this is called.
    /// </summary>
    protected void AwardXP(int amount)
    {
        Doctor.instance.AwardAchievementXP(amount);
    }
}
