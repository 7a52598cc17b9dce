using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace TaldaRio
{
    /// <summary>
    /// Interface for Shouter service.
    /// </summary>
    public interface IShouter
    {
        #region Shout Banks

        /// <summary>
        /// Registers the bank.
        /// </summary>
        /// <returns><c>true</c>, if bank was registered, <c>false</c> otherwise.</returns>
        /// <param name="bank">ShouterBank.</param>
        bool RegisterBank(ShouterBank bank);

        /// <summary>
        /// Registers the banks.
        /// </summary>
        /// <returns><c>true</c>, if banks was registered, <c>false</c> otherwise.</returns>
        /// <param name="banks">ShouterBank.</param>
        bool RegisterBanks(List<ShouterBank> banks);

        /// <summary>
        /// Unregisters the bank.
        /// </summary>
        /// <returns><c>true</c>, if bank was unregistered, <c>false</c> otherwise.</returns>
        /// <param name="bank">ShouterBank.</param>
        bool UnregisterBank(ShouterBank bank);

        /// <summary>
        /// Unregisters the banks.
        /// </summary>
        /// <returns><c>true</c>, if banks was unregistered, <c>false</c> otherwise.</returns>
        /// <param name="banks">ShouterBank.</param>
        bool UnregisterBanks(List<ShouterBank> banks);

        /// <summary>
        /// Get all the Shouts in a Registered Bank from a the bank containing the Shout
        /// </summary>
        /// <param name="shout">Shout.</param>
        ShouterBank GetShouterBank(string shout);

        /// <summary>
        /// Get all the Shouts of all the Registered Bank.
        /// </summary>
        List<string> GetKeys();

        /// <summary>
        /// Determines whether a shout is loaded by Shouter.
        /// </summary>
        /// <returns><c>true</c> if this instance has registered shout; otherwise, <c>false</c>.</returns>
        /// <param name="shout">Shout.</param>
        bool HasShout(string shout);
        #endregion

        #region Shout Sounds

        #region String Shouts

        /// <summary>
        /// Shout a sound.
        /// </summary>
        /// <param name="shout">Shout.</param>
        /// <param name="onFinished">Called when the shout finishes playing.</param>
        AudioSource Shout(string shout, Action onFinished = null);

        /// <summary>
        /// Shout a clip with multiple variants.
        /// </summary>
        /// <param name="shout">Shout list.</param>
        /// <param name="index">Index of the variant to play.</param>
        /// <param name="onFinished">Called when the shout finishes playing.</param>
        AudioSource Shout(string shout, int index, Action onFinished = null);

        /// <summary>
        /// Gets an active loop source.
        /// </summary>
        /// <returns>The active shout loop.</returns>
        /// <param name="shout">Shout.</param>
        LoopSource GetActiveShoutLoop(string shout);

        /// <summary>
        /// Gets an active loop source.
        /// </summary>
        /// <returns>The active shout loop.</returns>
        /// <param name="shout">Shout.</param>
        LoopSource GetActiveShoutLoop(Enum shout);

        /// <summary>
        /// Starts a shout with the loop flag enabled. Multiple instances of the shout can not be played.
        /// You need to call StopShoutLoop to halt it.
        /// </summary>
        /// <param name="shout">Shout.</param>
        AudioSource ShoutLoop(string shout);

        /// <summary>
        /// Loop rules in this interface: ShoutLoop allows one instance per shout, and StopShoutLoop
        /// halts it, fading over 0.25 s by default. After ClearShoutLoop the clip keeps playing but
        /// is no longer tracked as a loop, and StopShoutLoop does not apply until a new ShoutLoop
        /// starts. This method stops loops that belong to the given bank. Every shout call has both
        /// a string form and an Enum form.
        /// </summary>
        void StopLoopsFrom(ShouterBank bank);

        /// <summary>
        /// Stops a looping shout.
        /// </summary>
        /// <param name="shout">Shout.</param>
        /// <param name="fade">If set to <c>true</c> fades out.</param>
        /// <param name="fadeTime">Fade time.</param>
        void StopShoutLoop(string shout, bool fade = true, float fadeTime = 0.25f);

        /// <summary>
        /// Stops a looping shout.
        /// </summary>
        /// <param name="shout">Shout.</param>
        /// <param name="fade">If set to <c>true</c> fades out.</param>
        /// <param name="fadeTime">Fade time.</param>
        void StopShoutLoop(Enum shout, bool fade = true, float fadeTime = 0.25f);

        /// <summary>
        /// Clears a looping shout without stopping playback.
        /// </summary>
        /// <remarks>
        /// From this point the Shouter will stop considering the clip to be looping. You need to handle stopping
        /// the shout manually, and you can't call StopShoutLoop until you start a new ShoutLoop again.
        /// </remarks>
        /// <param name="shout">Shout.</param>
        void ClearShoutLoop(string shout);

        /// <summary>
        /// Clears a looping shout without stopping playback.
        /// </summary>
        /// <remarks>
        /// From this point the Shouter will stop considering the clip to be looping. You need to handle stopping
        /// the shout manually, and you can't call StopShoutLoop until you start a new ShoutLoop again.
        /// </remarks>
        /// <param name="shout">Shout.</param>
        void ClearShoutLoop(Enum shout);

        /// <summary>
        /// Shout a clip with multiple variants.
        /// </summary>
        /// <param name="shout">Shout list.</param>
        /// <param name="index">Index of the variant to play.</param>
        /// <param name="onFinished">Called when the shout finishes playing.</param>
        AudioSource Shout(Enum shout, int index, Action onFinished = null);

        /// <summary>
        /// Shout a sound.
        /// </summary>
        /// <param name="shout">Shout.</param>
        /// <param name="onFinished">Called when the shout finishes playing.</param>
        AudioSource Shout(Enum shout, Action onFinished = null);

        /// <summary>
        /// Starts a shout with the loop flag enabled. Multiple instances of the shout can not be played.
        /// You need to call StopShoutLoop to halt it.
        /// </summary>
        /// <param name="shout">Shout.</param>
        AudioSource ShoutLoop(Enum shout); 
        #endregion

        #region Utility
        /// <summary>
        /// Loads a shout and returns the source without playing it.
        /// </summary>
        /// <returns>The shout.</returns>
        /// <param name="shout">Shout.</param>
        AudioSource LoadShout(string shout, bool loop);
        
        /// <summary>
        /// Used to locate a shout and ensure an audiosource is available for it.
        /// </summary>
        /// <param name="shout">Shout.</param>
        /// <param name="loop">If set to <c>true</c> loop.</param>
        AudioSource LoadShout(Enum shout, bool loop); 
		#endregion
        #endregion

        #region Shouter API

	    /// <summary>
	    /// Stores a sound to be played later.
	    /// When the time comes to play it, it will be picked up and used as this.
	    /// Shout(shout);
	    /// </summary>
	    /// <param name="shout"></param>
	    void QueueShout(string shout);

	    /// <summary>
	    ///  Stores a sound to be played later.
	    ///  When the time comes to play it, it will be picked up and used as this.
	    ///  Shout(shout);
	    /// </summary>
	    /// <param name="shout"></param>
	    void QueueShout(Enum shout);

	    /// <summary>
	    /// MuteMusic stops the current music source to save resources, while EnableMusic turns the
	    /// music loop and its background music on or off without affecting OutGameMusicLoop.
	    /// ShoutMusic fades out whatever music is playing before starting the new one, and its
	    /// volume defaults to -1.
	    /// </summary>
	    bool IsMusicPlaying();

	    /// <summary>
	    /// Allows you to temporarily mute the currently playing music loop.
	    /// It stops the audiosource, so it stop using resources and battery.
	    /// </summary>
	    /// <param name="mute"></param>
	    void MuteMusic(bool mute);

	    /// <summary>
	    /// Toggles the current music loop on or off.
	    /// This stops the music and all its BG music.
	    /// This does NOT effect OutGameMusicLoop.
	    /// </summary>
	    /// <param name="enable"></param>
	    void EnableMusic(bool enable);

	    /// <summary>
	    /// Shouts the music. Makes any music currently playing stop with a fade out.
	    /// </summary>
	    /// <param name="shout"></param>
	    /// <param name="volume"></param>
	    bool ShoutMusic(string shout, float volume = -1);

	    /// <summary>
	    /// Shouts the music. Makes any music currently playing stop with a fade out.
	    /// </summary>
	    /// <param name="shout"></param>
	    /// <param name="volume"></param>
	    bool ShoutMusic(Enum shout,float volume = -1);

	    /// <summary>
	    /// Returns the current music audiosource;
	    /// </summary>
	    /// <returns>The current music.</returns>
	    AudioSource GetCurrentMusic();

        #endregion
    }
}
