/*
 * Names two social networks; Twitter is the default zero value.
 */
using System;

[Serializable]
public enum SNS
{
	Twitter,
	Facebook
}
