/*
 * One-way Xamarin.Forms binding converter that turns a DateTimeOffset into relative-time text
 * through a TimeAgo extension call.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Nortevan.PhoneApp.Converters
{
	public class TimeAgoConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is DateTimeOffset dateTime)
			{
				return dateTime.TimeAgo();
			}

			// Any other value, null included, throws rather than yielding fallback text.
			throw new NotImplementedException();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
