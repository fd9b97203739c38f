/*
 * Signs the player in to Google Play Games and starts real-time multiplayer rooms, with this
 * object acting as the room listener. Giris must run first. It configures and activates the Play
 * Games platform and authenticates the local user, and CreateRoom and ListRoom then go through
 * PlayGamesPlatform.Instance. Of the room callbacks, only setup progress and connection produce
 * anything, and that is debug output.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.OurUtils;
using System;

public class InitMultiplayer : MonoBehaviour, RealTimeMultiplayerListener
{
    static Action<bool> cb;

    public void Giris()
    {
        // Activating the platform before using Social.localUser routes the Social API to Play
        // Games.
        PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                Custom.Debug("girdi");
            }
        });
    }

    public void CreateRoom()
    {
        // Asks for automatic matching with 1 to 5 opponents under variant 0, and this object
        // receives the room callbacks.
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(1, 5, 0, this);
        Custom.Debug("oda oluştur");
    }

    public void ListRoom()
    {
        PlayGamesPlatform.Instance.RealTime.ShowWaitingRoomUI();
        Custom.Debug("listele");
    }

    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {
        
    }

    void RealTimeMultiplayerListener.OnRoomSetupProgress(float percent)
    {
        Custom.Debug(percent.ToString());
    }

    void RealTimeMultiplayerListener.OnRoomConnected(bool success)
    {
        Custom.Debug("connected");
    }

    void RealTimeMultiplayerListener.OnLeftRoom()
    {
        
    }

    void RealTimeMultiplayerListener.OnParticipantLeft(Participant participant)
    {
        
    }

    void RealTimeMultiplayerListener.OnPeersConnected(string[] participantIds)
    {
        
    }

    void RealTimeMultiplayerListener.OnPeersDisconnected(string[] participantIds)
    {
        
    }
}
