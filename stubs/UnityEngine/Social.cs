// Stand-in for the Unity engine: Social sign-in (a local player only) and the Android bridge (logs, does nothing).
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
    public static class Social
    {
        private static LocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }
        internal static void Reset() { user = new LocalUser(); }

        // Both answer whether a player is signed in.
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(user.authenticated); }
        public static void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(user.authenticated); }
    }

    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log("AndroidJavaObject: new " + className);
        }

        public void Call(string methodName, params object[] args) { Inert<object>(methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { return Inert<T>(methodName); }
        public T GetStatic<T>(string fieldName) { return Inert<T>(fieldName); }

        // Logs the call; a Java object comes back as another inert stand-in (so chained calls only log), else the default.
        private T Inert<T>(string member)
        {
            Debug.Log("AndroidJavaObject: " + className + "." + member);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + member) : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore { }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    // Not signed in until Authenticate, which signs in a local player.
    internal class LocalUser : ILocalUser
    {
        public string userName { get; private set; } = "";
        public string id { get; private set; } = "0";
        public Texture2D image { get; private set; }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            userName = "Player";
            id = "1";
            image = image ?? new Texture2D();
            callback?.Invoke(true);
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // Placeholder so the namespace exists.
    internal static class GameCenterPlatform { }
}
