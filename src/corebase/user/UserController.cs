/*
 * Wraps the local player's UserModel in a view and reads resource amounts from it.
 */
using Zenject;

namespace zaltanix.corebase.user
{
    public class UserView
    {
        public UserModel Model;
    }

    public class UserController
    {
        public UserView View { get; private set; }

        /// <summary>
        /// The localplayer id matches GameInstaller's binding of dynamicModel.user, so the view
        /// wraps the same object the dynamic model holds.
        /// </summary>
        public UserController([Inject(Id = "localplayer")] UserModel model)
        {
            View = new UserView { Model = model };
        }

        public int GetResourceAmount(string resourceId)
        {
            int amount;
            // An unknown resource id yields 0.
            View.Model.resources.TryGetValue(resourceId, out amount);
            return amount;
        }
    }
}
