// Stand-in for the Firebase SDK: the dependency check answers Available unless the host or a
// test says otherwise.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public static class FirebaseApp
    {
        public static DependencyStatus Answer = DependencyStatus.Available;
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.Run(() => Answer);
    }
}
