// Stand-in for the TapTap SDK's TapTap.Login: the TapTap profile of the player signed in with TapTap (null while
// nobody is, or a guest is).
using System.Threading.Tasks;
using TapTap.Bootstrap;

namespace TapTap.Login
{
    public class Profile
    {
        public string name;
    }

    public static class TapLogin
    {
        public static Task<Profile> FetchProfile()
        {
            return Task.FromResult(TDSUser.SignedIn == TDSUser.TapTapName ? new Profile { name = TDSUser.TapTapName } : null);
        }
    }
}
