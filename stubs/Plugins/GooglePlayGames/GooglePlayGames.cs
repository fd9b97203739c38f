// Stand-in for the Google Play Games plug-in: sign-in is not rebuilt; the real-time client has no game server.
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant
    {
    }

    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnParticipantLeft(Participant participant);
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public interface IRealTimeMultiplayerClient
    {
        void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
        void ShowWaitingRoomUI();
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform();
                return instance;
            }
        }

        public IRealTimeMultiplayerClient RealTime { get; } = new NoServerClient();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            // The configuration is dropped here; the plug-in keeps it for the client it builds.
            instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            // This only returns the instance; the plug-in also makes it Social.Active.
            return Instance;
        }

        // There is no game server: no room ever connects, and there is no waiting room to show.
        class NoServerClient : IRealTimeMultiplayerClient
        {
            public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
            {
                // The listener is told at once, before CreateQuickGame returns.
                listener.OnRoomConnected(false);
            }

            public void ShowWaitingRoomUI()
            {
            }
        }
    }
}
