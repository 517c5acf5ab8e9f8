// How a scoop button is locked; Default is unlocked.
public enum ScoopLockList { Default, UnlockByPrice, UnlockByReview, UnlockByVDO }
