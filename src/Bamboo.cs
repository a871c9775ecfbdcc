/*
 * Holds fixed build-identification strings as compile-time constants, and nothing else.
 */
using UnityEngine;

	
public class Bamboo
{
	public const string VERSION = "v27";
	public const string DATE = "2013-04-10T15:13:16.673+01:00";
	public const string PLAN = "CALRALOR Web";
	public const string PROJECT = "LEGO Ninjago 2012";
	public const string JOB = "Default Job";
}
