/*
 * Declares the contract for a native plugin. It has login, dashboard, friend, game data, message
 * and profile operations. Most operations take a GameObject and a callback method name and return
 * void, so any result is tied to that object and name rather than returned. Only GetProperty,
 * GameDataGetDownloadedData and GetCountryFlagImagePath return a value directly.
 */
using System;
using UnityEngine;

namespace RenvoDex {

	interface IRenvoDex {

		/*
		 * Initialization
		 * call this before using this plugin.
		 * */
		void Initialize( string gameIndex, string gameDataId, bool useTestServer );

		/*
		 * Finalize function.
		 * */
		void Uninitialize();

		/*
		 * Login Functions.
		 * */
		void GetLastLoginInformation( GameObject gameObject, string callback );
		void Login( GameObject gameObject, string callback, string strUserName, string strPassword );
		void AutoLogin( GameObject gameObject, string callback );
		void GuestLogin( GameObject gameObject, string callback );
		void Logout( GameObject gameObject, string callback );
		void VerifyPassword( GameObject gameObject, string callback, string password );

		/*
		 * Dashboard phase.
		 * */
		void DashboardOpen();
		void DashboardOpenForMoreGames();
		void DashBoardOpenForJoin();
		void DashBoardOpenForJoinAsGuestTrans();

		/*
		 * Game Event callback for linking between native and unity.
		 * */
		void SetEventCallbackFunction( GameObject gameObject, string callback );
		void UnsetEventCallbackFunction();

		void GetPlayerInfo( GameObject gameObject, string callback );
		void GetFriendList( GameObject gameObject, string callback, int count, int offset );
		/// <summary>
		/// User ids are 64-bit integers here, while MessageWrite takes the opponent id as a string.
		/// </summary>
		void GetUserBasicProfiles( GameObject gameObject, string callback, Int64[] uids );

		/*
		 * Gamedata.
		 * */
		void GameDataCheck( GameObject gameObject, string callback );
		void GameDataUpload( GameObject gameObject, string callback, bool overwrite, byte[] data );
		void GameDataDownload( GameObject gameObject, string callback );
		/// <summary>
		/// GameDataDownload returns nothing, so this method is the one that hands back the
		/// downloaded bytes.
		/// </summary>
		byte[] GameDataGetDownloadedData();
		void GameDataDownloadComplete( GameObject gameObject, string callback );

		string GetProperty( string key );

		/*
		 * Message.
		 * */
		void MessageWrite( GameObject gameObject, string callback, string uidOpponent, string message );

		/*
		 * User profile modification.
		 * */
		void ModifyGender( GameObject gameObject, string callback, string genderValue );

		/*
		 * Contry Flag Image Path
		 * */
		string GetCountryFlagImagePath( string countryCode );
	}
}
