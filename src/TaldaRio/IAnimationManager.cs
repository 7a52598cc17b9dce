using System;

namespace TaldaRio
{
	/// <summary>
	/// Interface for the animation manager. Useful for testing.
	/// </summary>
	public interface IAnimationManager
	{
		/// <summary>
		/// Registers the animation bank.
		/// </summary>
		/// <returns><c>true</c>, if bank was registered, <c>false</c> otherwise.</returns>
		/// <param name="bank">Bank.</param>
		bool RegisterBank(AnimationBank bank);

		/// <summary>
		/// Registers the banks.
		/// </summary>
		/// <returns><c>true</c>, if banks was registered, <c>false</c> otherwise.</returns>
		/// <param name="banks">Bank.</param>
		bool RegisterBanks(System.Collections.Generic.List<AnimationBank> banks);

		/// <summary>
		/// Unregisters the animation bank.
		/// </summary>
		/// <returns><c>true</c>, if bank was unregistered, <c>false</c> otherwise.</returns>
		/// <param name="bank">Bank.</param>
		bool UnregisterBank(AnimationBank bank);

		/// <summary>
		/// Unregisters the banks.
		/// </summary>
		/// <returns><c>true</c>, if banks was unregistered, <c>false</c> otherwise.</returns>
		/// <param name="banks">Bank.</param>
		bool UnregisterBanks(System.Collections.Generic.List<AnimationBank> banks);

		/// <summary>
		/// Gets a registered animation bank.
		/// </summary>
		/// <returns>The bank.</returns>
		/// <param name="shout">Shout.</param>
		AnimationBank GetBank(string shout);

		/// <summary>
		/// Gets the cached frame index for this clip if cached, -1 otherwise.
		/// </summary>
		/// <returns>The index.</returns>
		/// <param name="clip">Clip.</param>
		int GetCachedFrame(tk2dSpriteAnimationClip clip);

		/// <summary>
		/// Updates the cached frame index associated to a clip
		/// </summary>
		/// <param name="clip">Clip.</param>
		/// <param name="frame">Frame.</param>
		void UpdateFrameCache(tk2dSpriteAnimationClip clip, int frame);

		/// <summary>
		/// Clears the frame cache for an specific clip.
		/// </summary>
		/// <param name="clip">Clip.</param>
		void ClearFrameCache(tk2dSpriteAnimationClip clip);

		/// <summary>
		/// Resets the frame cache.
		/// </summary>
		void ResetFrameCache();

		/// <summary>
		/// Gets a registered animation.
		/// </summary>
		/// <returns>The animation.</returns>
		/// <param name="animationKey">Animation key.</param>
		AnimBundle.AnimationDefinition GetAnimation(string animationKey);

		/// <summary>
		/// Gets a registered animation.
		/// </summary>
		/// <returns>The animation.</returns>
		/// <param name="animation">Animation.</param>
		AnimBundle.AnimationDefinition GetAnimation(Enum animation);

		/// <summary>
		/// Determines whether an animation is registered.
		/// </summary>
		/// <returns><c>true</c> if this instance has animation the specified animationKey; otherwise, <c>false</c>.</returns>
		/// <param name="animationKey">Animation key.</param>
		bool HasAnimation(string animationKey);

		/// <summary>
		/// Determines whether an animation is registered.
		/// </summary>
		/// <returns><c>true</c> if this instance has animation the specified animationKey; otherwise, <c>false</c>.</returns>
		/// <param name="animation">Animation.</param>
		bool HasAnimation(Enum animation);
	}
}
