/*
 * Keeps one shared, theme-dependent list of diagram colors and refreshes it whenever the
 * application theme changes. Construction activates messenger registration and fills the list from
 * the light or dark table, picked by inspecting the current foreground resource. Each refresh
 * copies the chosen table into the static list, stamps each entry with its position, raises a
 * property change and broadcasts a colors-updated message. Static readers such as GetColorByIndex
 * only see filled entries after at least one instance has been constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.Trace.Core;
using static Landalia.Trace.Core.Model.ChannelVisualization;
using Landalia.Trace.Ui.Properties;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using System.Windows;

namespace Landalia.Trace.Ui
{
	public class ColorPaletteManager : ObservableRecipient, IRecipient<ValueChangedMessage<string>>
	{
		/// <summary>
		/// Static and shared by every instance; UpdateColors overwrites entries in place rather
		/// than replacing the list, so anyone holding Colors sees the new theme's values.
		/// </summary>
		private static List<Color> colors = new List<Color>();
		private static readonly List<Color> AllColorsLightTheme = new List<Color>()
		{
			new Color(250, 176,   5, Resources.trace_color_name_light_1),
			new Color(255, 113,  33, Resources.trace_color_name_light_2),
			new Color(199, 100,   0, Resources.trace_color_name_light_3),
			new Color(251,  28,  28, Resources.trace_color_name_light_4),
			new Color(191,  11,   0, Resources.trace_color_name_light_5),
			new Color(222,  61, 130, Resources.trace_color_name_light_6),
			new Color(255,  82, 207, Resources.trace_color_name_light_7),
			new Color(229, 153, 207, Resources.trace_color_name_light_8),
			new Color(184, 160, 253, Resources.trace_color_name_light_9),
			new Color(126, 132, 250, Resources.trace_color_name_light_10),
			new Color(129,  25, 232, Resources.trace_color_name_light_11),
			new Color( 87,   8,  97, Resources.trace_color_name_light_12),
			new Color(64, 224, 208, Resources.trace_color_name_light_13),
			new Color(15, 181, 174, Resources.trace_color_name_light_14),
			new Color(6, 134, 128, Resources.trace_color_name_light_15),
			new Color(0, 176, 251, Resources.trace_color_name_light_16),
			new Color(64,  70, 202, Resources.trace_color_name_light_17),
			new Color(0, 0, 255, Resources.trace_color_name_light_18),
			new Color(53, 0, 166, Resources.trace_color_name_light_19),
			new Color(114, 224, 106, Resources.trace_color_name_light_20),
			new Color(10, 202,   6, Resources.trace_color_name_light_21),
			new Color(106, 179, 13, Resources.trace_color_name_light_22),
			new Color(102, 128, 58, Resources.trace_color_name_light_23),
			new Color(0, 100, 18, Resources.trace_color_name_light_24),
			new Color(123, 77, 18, Resources.trace_color_name_light_25),
			new Color(190, 183, 141, Resources.trace_color_name_light_27),
			new Color(152, 152, 152, Resources.trace_color_name_light_28),
			new Color(0, 0, 0, Resources.trace_color_name_light_29)
		};
		private static readonly List<Color> AllColorsDarkTheme = new List<Color>()
		{
			new Color(255, 255, 255, Resources.trace_color_name_dark_1),
			new Color(255, 255,   0, Resources.trace_color_name_dark_2),
			new Color(232, 148,   4, Resources.trace_color_name_dark_3),
			new Color(199, 100,   0, Resources.trace_color_name_dark_4),
			new Color(238,  59,  80, Resources.trace_color_name_dark_5),
			new Color(251,  28,  28, Resources.trace_color_name_dark_6),
			new Color(148,  26,  19, Resources.trace_color_name_dark_7),
			new Color(229, 153, 207, Resources.trace_color_name_dark_8),
			new Color(255,  87, 208, Resources.trace_color_name_dark_9),
			new Color(222,  61, 130, Resources.trace_color_name_dark_10),
			new Color(184, 160, 253, Resources.trace_color_name_dark_11),
			new Color(126, 132, 250, Resources.trace_color_name_dark_12),
			new Color(137,  49, 239, Resources.trace_color_name_dark_13),
			new Color( 61, 104, 117, Resources.trace_color_name_dark_14),
			new Color(64, 224, 208, Resources.trace_color_name_dark_15),
			new Color(15, 181, 174, Resources.trace_color_name_dark_16),
			new Color( 0, 166, 255, Resources.trace_color_name_dark_17),
			new Color(43,  78, 255, Resources.trace_color_name_dark_18),
			new Color(78,  83, 207, Resources.trace_color_name_dark_19),
			new Color(197, 255, 139, Resources.trace_color_name_dark_20),
			new Color(114, 224, 106, Resources.trace_color_name_dark_21),
			new Color(4, 193, 0, Resources.trace_color_name_dark_22),
			new Color(56, 150, 75, Resources.trace_color_name_dark_23),
			new Color(0, 100, 18, Resources.trace_color_name_dark_24),
			new Color(102, 128, 58, Resources.trace_color_name_dark_25),
			new Color(190, 155, 123, Resources.trace_color_name_dark_26),
			new Color(152, 152, 152, Resources.trace_color_name_dark_27),
			new Color(0, 0, 0, Resources.trace_color_name_dark_28)
		};

		/// <summary>
		/// Setting IsActive first registers this object for ValueChangedMessage&lt;string&gt;
		/// before the initial fill broadcasts its own update.
		/// </summary>
		public ColorPaletteManager(IMessenger messenger) : base(messenger)
		{
			IsActive = true;
			UpdateColors();
		}

		public static IReadOnlyList<Color> Colors => colors;

		/// <summary>
		/// Indices 1 to 27 map directly; larger ones wrap by the table size of 28, so 30 becomes 2
		/// and 57 becomes 1. Index 0, 28 and negatives fall through to Colors[0].
		/// </summary>
		public static Color GetColorByIndex(int index)
		{
			if(index > 0 && index < AllColorsLightTheme.Count)
			{
				return Colors[index];
			}
			if (index > AllColorsDarkTheme.Count)
			{
				while(index >= AllColorsDarkTheme.Count)
				{
					index -= AllColorsDarkTheme.Count;
				}
				return Colors[index];
			}
			return Colors[0];
		}

		/// <summary>
		/// Both palettes hold RGB 152,152,152 at position 26, so the default is the same in either
		/// theme.
		/// </summary>
		public static int Default3DColorIndex => 26;
		public static int DefaultColorIndex => 26;
		private void UpdateColors()
		{
			var palette = IsDarkThemeActive() ? AllColorsDarkTheme : AllColorsLightTheme;
			for (int i = 0; i < palette.Count; i++)
			{
				// The tables carry no index, so each copy gets its list position, letting a color
				// be looked up again by the value it reports.
				var color = palette[i] with { Index = i };
				if (colors.Count > i)
				{
					colors[i] = color;
				}
				else
				{
					colors.Add(color);
				}
			}
			OnPropertyChanged(nameof(Colors));
			// Sent on the same channel this class listens to; Receive reacts only to the
			// theme-changed value, so this message does not trigger another refresh.
			Messenger.Send(new ValueChangedMessage<string>(Constants.DiagramColorsUpdated));
		}

		public void Receive(ValueChangedMessage<string> message)
		{
			// Other string values on this channel, including the colors-updated notice sent by
			// UpdateColors, are ignored.
			if (message.Value == Constants.ApplicationThemeChanged)
			{
				UpdateColors();
			}
		}

		public static bool IsDarkThemeActive()
		{
			// Without a running WPF application, for example in tests, the light palette is used.
			var currentApplication = Application.Current;
			if (currentApplication != null)
			{
				var resource = currentApplication.TryFindResource("ThemeFgColor");
				// A missing resource or an all-zero color is treated as the dark theme.
				if (resource == null) return true;
				var themeFg = (System.Windows.Media.Color)resource;
				if (themeFg == default) return true;
				var sum = 0;
				if (themeFg.R > 128) sum++;
				if (themeFg.G > 128) sum++;
				if (themeFg.B > 128) sum++;
				// A bright foreground means a dark background; two of three channels above 128
				// count as bright, so 200,200,50 gives true while 200,50,50 gives false.
				return sum >= 2;
			}
			return false;
		}
	}
}
