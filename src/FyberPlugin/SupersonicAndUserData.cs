/*
 * Enumerations for a user's gender, ethnicity, sexual orientation, marital status, education and
 * connection type. They declare only named values and contain no logic.
 */
using UnityEngine;

///////////////////////////////
//
// --- Supersonic Data ---
//
///////////////////////////////

namespace FyberPlugin
{
	public enum UserGender
	{
		male,
		female,
		other
	}
	
	public enum UserEthnicity
	{
		asian,
		black,
		hispanic,
		indian,
		middle_eastern,
		native_american,
		pacific_islander,
		white,
		other
	}

	public enum UserSexualOrientation
	{
		straight,
		bisexual,
		gay,
		unknown
	}

	public enum UserMaritalStatus
	{
		single,
		relationship,
		married,
		divorced,
		engaged
	}

	public enum UserEducation
	{
		/// <summary>
		/// other is listed first, so it is the default value (0) of an unset UserEducation field.
		/// </summary>
		other,
		none,
		high_school,
		in_college,
		some_college,
		associates,
		bachelors,
		masters,
		doctorate
	}

	public enum UserConnection
	{
		wifi,
		three_g
	}
}
