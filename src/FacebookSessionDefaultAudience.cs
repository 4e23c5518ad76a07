using UnityEngine;

public enum FacebookSessionDefaultAudience
{
    /// <summary>
    /// Values follow declaration order from zero, so reordering members changes them.
    /// </summary>
    NONE,			/** no default */
    ONLY_ME,		/** Only Me */
    FRIENDS,		/** Friends Only */
    EVERYONE		/** Public */
};
