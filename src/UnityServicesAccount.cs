/*
 * Picks the Unity Services project settings that match the running game version. The private
 * constructor means the only instances are the three presets built here, and Current is chosen
 * once, when the type initializes, by passing GameVersion.Current to GetAccount.
 */
using System;

namespace Scripts {
	public class UnityServicesAccount {
		private UnityServicesAccount() {
		}

		public static readonly UnityServicesAccount Snapshot = new UnityServicesAccount
		{
			ProjectId = "YOUR_SNAPSHOT_PROJECT_ID",
			ProjectName = "Mixit-SNAPSHOT",
			OrganizationId = "YOUR_ORGANIZATION_ID",
		};

		public static readonly UnityServicesAccount ReleaseCandidate = new UnityServicesAccount
		{
			ProjectId = "YOUR_RELEASE_CANDIDATE_PROJECT_ID",
			ProjectName = "Mixit-RC",
			OrganizationId = "YOUR_ORGANIZATION_ID",
		};

		public static readonly UnityServicesAccount Release = new UnityServicesAccount
		{
			ProjectId = "YOUR_RELEASE_PROJECT_ID",
			ProjectName = "Mixit",
			OrganizationId = "YOUR_ORGANIZATION_ID",
		};

		/// <summary>
		/// Static initializers run in declaration order, so this must stay below the three presets;
		/// if it were placed above them, GetAccount would return a preset that is still null.
		/// </summary>
		public static readonly UnityServicesAccount Current = GetAccount(GameVersion.Current);

		public string ProjectId {
			get;
			private set;
		}

		public string ProjectName {
			get;
			private set;
		}

		public string OrganizationId {
			get;
			private set;
		}

		/// <summary>
		/// Flags are checked release, then release candidate, then snapshot, so the first match
		/// wins. A version with none of them throws ArgumentException, which for Current surfaces
		/// as a TypeInitializationException.
		/// </summary>
		public static UnityServicesAccount GetAccount(GameVersion gameVersion) {
			if (gameVersion.IsRelease)
			{
				return Release;
			}
			if (gameVersion.IsReleaseCandidate)
			{
				return ReleaseCandidate;
			}
			if (gameVersion.IsSnapshot)
			{
				return Snapshot;
			}
			throw new ArgumentException();
		}
	}
}
