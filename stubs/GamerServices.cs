// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices, which MonoGame lacks: the console's
// sign-in, marketplace and Guide. Nothing is signed in for real and nothing can be bought here: the
// game stays a trial, and only a test's own call may set IsTrialMode to false.
using System;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        public static bool IsTrialMode { get; set; } = true;

        public static bool IsVisible
        {
            get { return false; }
        }

        // The sign-in and marketplace screens are not shown: there is no service behind them.
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, int sizeInBytes, int directoryCount, AsyncCallback callback, object state)
        {
            return BeginShowStorageDeviceSelector(player, callback, state);
        }

        // There is one storage device, so the selector completes at once with it.
        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            TaskCompletionSource<StorageDevice> selection = new TaskCompletionSource<StorageDevice>(state);
            selection.SetResult(StorageDevice.Device);
            if (callback != null)
            {
                callback(selection.Task);
            }
            return selection.Task;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }

    // Every pad has a signed-in profile that is not a guest and may not buy anything.
    public class SignedInGamer
    {
        public bool IsGuest
        {
            get { return false; }
        }

        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    public class SignedInGamerCollection
    {
        private readonly SignedInGamer[] gamers = { new SignedInGamer(), new SignedInGamer(), new SignedInGamer(), new SignedInGamer() };

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
        }
    }

    public static class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }
}
