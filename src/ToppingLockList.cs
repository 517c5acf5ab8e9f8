// How a topping button is locked; Default is unlocked.
public enum ToppingLockList { Default, UnlockByPrice, UnlockByReview, UnlockByVDO }
