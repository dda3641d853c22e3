// Stand-ins for the Facebook SDK (Facebook.Unity) and the phone SDK (SA.iOS.*, SA.Foundation.Templates): the game names
// them only in using lines and calls nothing of them, so they are empty namespaces.
namespace Facebook.Unity { }
namespace SA.iOS.StoreKit { }
namespace SA.iOS.Foundation { }
namespace SA.iOS.UIKit { }
namespace SA.iOS.CloudKit { }
namespace SA.Foundation.Templates { }
