/*
 * Lets a named object report each setting's type and accept a setting either as raw text or as an
 * already evaluated object.
 */
using System;

namespace BelneVel.KrlInterpreter.CommentProcessing
{
	internal interface ICommentConfigurable
	{
		string Name { get; }

		Type GetSettingType(string settingName);

		bool SetRawValue(string settingName, string value);

		bool SetEvaluatedValue(string settingName, object value);
	}
}
