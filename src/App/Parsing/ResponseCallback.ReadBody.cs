using System;
using System.Linq;
namespace App.Parsing {
	internal sealed partial class ResponseCallback : Java.Lang.Object,Square.OkHttp3.ICallback {
		/// <summary>
		/// Returns null on the call that uses up the attempts, otherwise the body bytes. The fixed
		/// default is returned when every FlagSaveToFile bit is set in Flags, else the buffered download.
		/// </summary>
		public byte[] ReadBody ()
		{
			HasHeader = EmbeddedResourceReader.ReadInt32 (34772) != 0;
	
			// Below the limit, state is reset and Attempts is pinned to the limit, so only the
			// next call reaches the body path.
			if (Attempts < AppConstants.IntConstant15) {
				HasFooter = EmbeddedResourceReader.ReadInt32 (34776) != 0;
				Flags = EmbeddedResourceReader.ReadInt32 (34780);
				Revision = EmbeddedResourceReader.ReadInt32 (34784);
				Timestamp = EmbeddedResourceReader.ReadInt32 (34788);
				Offset = EmbeddedResourceReader.ReadInt32 (34792);
				Offset2 = EmbeddedResourceReader.ReadInt32 (34796);
				Hash = EmbeddedResourceReader.ReadInt32 (34800);
				Checksum = EmbeddedResourceReader.ReadInt32 (34804);
				Checksum2 = default (ContentReader.CityHash.uint128);
				CachedHost = StringHolder.Value;
				CachedPath = StringHolder.Value;
				CachedProtocol = StringHolder.Value;
				CachedQuery = StringHolder.Value;
				CachedUserAgent = StringHolder.Value;
				Alias = StringHolder.Value;
				requestBody = ByteArrayHolder.Value;
				Entries.Clear ();
	
				// Flags was just reloaded; the buffer is kept only when all FlagSaveToFile bits are set.
				if ((Flags & FlagSaveToFile) != FlagSaveToFile) {
					Buffer.Reset ();
				}
	
				ThreadCallRegistry.Record (Attempts, AppConstants.IntConstant01, EmbeddedResourceReader.ReadInt32(34808));
				Attempts = AppConstants.IntConstant15;
	
				return null;
			}
	
			byte[] body = ByteArrayHolder.Value;
	
			if ((Flags & FlagSaveToFile) == FlagSaveToFile) {
				body = AppConstants.ByteArrayConstant01;
			} else {
				body = Buffer.ToArray ();
			}
	
			Timestamp = EmbeddedResourceReader.ReadInt32 (34812);
			Offset = EmbeddedResourceReader.ReadInt32 (34816);
			Offset2 = EmbeddedResourceReader.ReadInt32 (34820);
	
			// ToArray has already copied the bytes, so resetting afterwards leaves the returned
			// body intact.
			if ((Flags & FlagSaveToFile) != FlagSaveToFile) {
				Buffer.Reset ();
			}
	
			return body;
		}
	}
}
