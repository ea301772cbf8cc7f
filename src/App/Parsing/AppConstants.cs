/*
 * Holds process-wide values for the App.Parsing code in one static class. The first part is static
 * readonly fields of many types: ints, ushorts, a DateTime, strings, chars, arrays, Android
 * colors, and a group of file, log and retry values. Their references are fixed once the type is
 * initialized. The second part is private static fields that can be changed, each behind a public
 * static property with a plain getter and setter. Any caller may read or replace a setting at any
 * time, and every other reader sees the new value from then on. Nothing here locks access or
 * checks values.
 */
using System;

namespace App.Parsing
{
    /// <summary>
    /// The class is static and not partial, so no instance exists. Its readonly fields can be
    /// assigned only during this type's own static initialization, and code elsewhere can only read
    /// them.
    /// </summary>
    static class AppConstants
    {
        /// <summary>
        /// None of these int fields has an initializer, so their declaration order does not create
        /// any dependency during type initialization. Reordering them changes nothing at run time.
        /// </summary>
        public static readonly int IntConstant01;
        public static readonly int IntConstant02;
        public static readonly int IntConstant03;
        public static readonly int IntConstant04;
        public static readonly int IntConstant05;
        public static readonly int IntConstant06;
        public static readonly int IntConstant07;
        public static readonly int IntConstant08;
        public static readonly int IntConstant09;
        public static readonly int IntConstant10;
        public static readonly int IntConstant11;
        public static readonly int IntConstant12;
        public static readonly int IntConstant13;
        public static readonly int IntConstant14;
        public static readonly int IntConstant15;
        public static readonly int IntConstant16;
        public static readonly int IntConstant17;
        public static readonly int IntConstant18;
        public static readonly int IntConstant19;
        public static readonly int IntConstant20;
        public static readonly int IntConstant21;
        public static readonly int IntConstant22;
        /// <summary>
        /// RequestCancelledCode is declared between IntConstant22 and IntConstant24, where
        /// IntConstant23 would go in the numbered sequence. A search for IntConstant23 therefore
        /// finds nothing.
        /// </summary>
        public static readonly int RequestCancelledCode;
        public static readonly int IntConstant24;
        public static readonly int IntConstant25;
        public static readonly int IntConstant26;
        public static readonly int IntConstant27;
        public static readonly int IntConstant28;
        public static readonly int IntConstant29;
        public static readonly int IntConstant30;
        public static readonly int IntConstant31;
        public static readonly int IntConstant32;
        public static readonly int IntConstant33;
        public static readonly int IntConstant34;
        public static readonly int IntConstant35;
        public static readonly int IntConstant36;
        public static readonly int IntConstant37;
        public static readonly int IntConstant38;
        public static readonly int IntConstant39;
        public static readonly int IntConstant40;
        public static readonly int IntConstant41;
        public static readonly int IntConstant42;
        public static readonly int IntConstant43;
        public static readonly int IntConstant44;
        public static readonly int IntConstant45;
        public static readonly int IntConstant46;
        public static readonly int IntConstant47;
        public static readonly int IntConstant48;
        public static readonly int IntConstant49;
        public static readonly int IntConstant50;
        public static readonly int IntConstant51;
        public static readonly int IntConstant52;
        public static readonly int IntConstant53;
        /// <summary>
        /// These fields are typed ushort. Adding or subtracting one of them with a char or int
        /// promotes the result to int in C#. Storing the result back into a char or ushort needs an
        /// explicit cast.
        /// </summary>
        public static readonly ushort DigitCharBase;
        public static readonly ushort UnsignedConstant02;
        public static readonly ushort UnsignedConstant03;
        public static readonly ushort UnsignedConstant04;
        public static readonly DateTime DateConstant;
        /// <summary>
        /// FolderSeparator is a string and FolderSeparatorChar is a separate char field. The two
        /// are independent, so changing the value of one does not update the other. Code that
        /// splits on the char and joins with the string depends on both staying the same.
        /// </summary>
        public static readonly string FolderSeparator;
        public static readonly string StringConstant02;
        public static readonly char FolderSeparatorChar;
        public static readonly char CharConstant02;
        public static readonly string StringConstant03;
        public static readonly string StringConstant04;
        public static readonly string HashKeySeparator;
        public static readonly string StringConstant06;
        public static readonly string StringConstant07;
        public static readonly string CookieDomainPrefix;
        public static readonly string StringConstant09;
        public static readonly string StringConstant10;
        public static readonly string StringConstant11;
        public static readonly string StringConstant12;
        public static readonly string StringConstant13;
        public static readonly string StringConstant14;
        public static readonly string StringConstant15;
        public static readonly string StringConstant16;
        /// <summary>
        /// The name NoCharSentinel marks this char as a value meaning "no character". A caller must
        /// compare against this field and not against a literal, so the check still works if the
        /// value changes.
        /// </summary>
        public static readonly char NoCharSentinel;
        public static readonly char CharConstant04;
        public static readonly char CharConstant05;
        public static readonly char LineBreakChar;
        public static readonly char CharConstant07;
        public static readonly char FlagTrueChar;
        public static readonly char LastDigitChar;
        public static readonly char CharConstant10;
        public static readonly char CharConstant11;
        public static readonly char CharConstant12;
        public static readonly char CharConstant13;
        public static readonly char CharConstant14;
        public static readonly char CharConstant15;
        public static readonly char CharConstant16;
        public static readonly char CharConstant17;
        public static readonly char CharConstant18;
        public static readonly char CharConstant19;
        public static readonly char CharConstant20;
        public static readonly char CharConstant21;
        public static readonly char CharConstant22;
        public static readonly char CharConstant23;
        public static readonly char CharConstant24;
        public static readonly char CharConstant25;
        public static readonly char CharConstant26;
        public static readonly char CharConstant27;
        public static readonly char CharConstant28;
        public static readonly char CharConstant29;
        public static readonly char CharConstant30;
        /// <summary>
        /// CaseFoldOffset is declared as a char, not an int. Arithmetic with it, as with
        /// DigitCharBase, yields int and must be cast back to char before use as a character.
        /// </summary>
        public static readonly char CaseFoldOffset;
        public static readonly char CharConstant32;
        public static readonly char CharConstant33;
        public static readonly char CharConstant34;
        public static readonly char CharConstant35;
        public static readonly char CharConstant36;
        public static readonly char CharConstant37;
        public static readonly char CharConstant38;
        public static readonly char CharConstant39;
        public static readonly char SpaceChar;
        public static readonly char CharConstant41;
        public static readonly char CharConstant42;
        /// <summary>
        /// There are two quote characters, PrimaryQuoteChar and AlternateQuoteChar. Code that finds
        /// a closing quote has to remember which of the two opened the value.
        /// </summary>
        public static readonly char PrimaryQuoteChar;
        public static readonly char AlternateQuoteChar;
        public static readonly char CharConstant45;
        public static readonly char CharConstant46;
        public static readonly char TagCloseChar;
        public static readonly char TagOpenChar;
        public static readonly char CharConstant49;
        public static readonly char CharConstant50;
        public static readonly char CharConstant51;
        public static readonly char CharConstant52;
        public static readonly char CharConstant53;
        public static readonly char CharConstant54;
        public static readonly char EscapeChar;
        public static readonly char CharConstant56;
        public static readonly char KeyValueSeparator;
        public static readonly char UrlQueryMarker;
        public static readonly char CharConstant59;
        public static readonly char CharConstant60;
        public static readonly char CharConstant61;
        public static readonly char CharConstant62;
        public static readonly char CharConstant63;
        public static readonly char CharConstant64;
        public static readonly char CharConstant65;
        public static readonly char CharConstant66;
        public static readonly char CharConstant67;
        public static readonly char CharConstant68;
        public static readonly char CharConstant69;
        public static readonly char CharConstant70;
        public static readonly char CharConstant71;
        public static readonly char CharConstant72;
        public static readonly char CharConstant73;
        public static readonly char CharConstant74;
        public static readonly char CharConstant75;
        public static readonly char CharConstant76;
        public static readonly char CharConstant77;
        public static readonly char CharConstant78;
        public static readonly char CharConstant79;
        public static readonly char CharConstant80;
        public static readonly char CharConstant81;
        public static readonly char CharConstant82;
        public static readonly char CharConstant83;
        public static readonly char CharConstant84;
        public static readonly char CharConstant85;
        public static readonly char CharConstant86;
        public static readonly char CharConstant87;
        public static readonly char CharConstant88;
        public static readonly char CharConstant89;
        public static readonly char CharConstant90;
        public static readonly char CharConstant91;
        public static readonly char CharConstant92;
        /// <summary>
        /// readonly fixes only the array reference. Any code with access can still overwrite
        /// elements of these byte, string and char arrays, and that change is seen by every reader
        /// for the rest of the process.
        /// </summary>
        public static readonly byte[] ByteArrayConstant01;
        public static readonly string[] StringArrayConstant01;
        public static readonly char[] CharArrayConstant01;
        public static readonly char[] CharArrayConstant02;
        public static readonly char[] CharArrayConstant03;
        public static readonly char[] CharArrayConstant04;
        public static readonly char[] CharArrayConstant05;
        public static readonly char[] CharArrayConstant06;
        /// <summary>
        /// UrlSchemeSeparator, LocalFileUrlPrefix and InternalBaseUrlPrefix are plain strings.
        /// Comparing URLs against them depends on the StringComparison the caller passes, not on
        /// anything set here.
        /// </summary>
        public static readonly string UrlSchemeSeparator;
        public static readonly string StringConstant18;
        public static readonly string StringConstant19;
        public static readonly string StringConstant20;
        public static readonly string StringConstant21;
        public static readonly string LocalFileUrlPrefix;
        public static readonly string InternalBaseUrlPrefix;
        public static readonly string StringConstant24;
        public static readonly string StringConstant25;
        public static readonly string StringConstant26;
        public static readonly string StringConstant27;
        public static readonly string StringConstant28;
        public static readonly string[] StringArrayConstant02;
        public static readonly int IntConstant54;
        public static readonly int IntConstant55;
        /// <summary>
        /// The code pages are stored as int identifiers, not Encoding objects. Each caller must
        /// resolve them to an Encoding itself, and that lookup can fail if the platform does not
        /// provide the page.
        /// </summary>
        public static readonly int UrlEscapedCodePage;
        public static readonly int TextCodePage;
        public static readonly int BinaryRecordCodePage;
        public static readonly int IntConstant59;
        public static readonly string StringConstant29;
        public static readonly string[] StringArrayConstant03;
        public static readonly string[] StringArrayConstant04;
        public static readonly string StringConstant30;
        public static readonly string StringConstant31;
        public static readonly string StringConstant32;
        /// <summary>
        /// These are Android.Graphics.Color struct values held in readonly fields, so this class is
        /// tied to the Android platform.
        /// </summary>
        public static readonly global::Android.Graphics.Color ColorConstant01;
        public static readonly global::Android.Graphics.Color ColorConstant02;
        public static readonly global::Android.Graphics.Color ColorConstant03;
        public static readonly global::Android.Graphics.Color ColorConstant04;
        public static readonly global::Android.Graphics.Color ColorConstant05;
        public static readonly global::Android.Graphics.Color ColorConstant06;
        public static readonly global::Android.Graphics.Color ColorConstant07;
        public static readonly global::Android.Graphics.Color ColorConstant08;
        /// <summary>
        /// LogCategory, FilePathKey and the *Source ints that follow are plain ints. The compiler
        /// does not check that their values differ from each other, so any required distinctness
        /// depends only on how they are initialized.
        /// </summary>
        public static readonly int LogCategory;
        public static readonly int FilePathKey;
        /// <summary>
        /// MaxRetryCount, RetryDelayBase and RetryDelayStep are fixed after initialization. The
        /// FileRetryLimit and FileRetryPause* properties below can be changed at run time. These
        /// two groups are separate storage, and setting one does not affect the other.
        /// </summary>
        public static readonly int MaxRetryCount;
        public static readonly int RetryDelayBase;
        public static readonly int RetryDelayStep;
        public static readonly int IoErrorSource;
        /// <summary>
        /// TempFilePrefix and TempFileSuffix are two separate strings. A name built from them is
        /// prefix, then the caller's middle part, then suffix.
        /// </summary>
        public static readonly string TempFilePrefix;
        public static readonly string TempFileSuffix;
        /// <summary>
        /// DeleteDeniedSource, SecurityErrorSource and DeleteNotFoundSource sit next to
        /// IoErrorSource as separate int values. Each one only needs to be distinct where a caller
        /// compares it.
        /// </summary>
        public static readonly int DeleteDeniedSource;
        public static readonly int SecurityErrorSource;
        public static readonly int DeleteNotFoundSource;
        /// <summary>
        /// Passed as the fifth FileStream argument, which is the int buffer size.
        /// </summary>
        public static readonly int AsyncFileOptions;
        /// <summary>
        /// These private fields hold the settings that can be changed, and each one has exactly one
        /// public property. They have no initializers, so each holds whatever was last assigned
        /// through its property.
        /// </summary>
        private static int intSetting01;
        private static int intSetting02;
        private static int intSetting03;
        private static int intSetting04;
        private static int intSetting05;
        private static int intSetting06;
        private static int intSetting07;
        private static int intSetting08;
        private static int intSetting09;
        /// <summary>
        /// intSetting13 is declared between intSetting09 and intSetting10, but DnsRetryLimit is the
        /// property that maps to it. When adding or renaming a setting, follow the property bodies,
        /// not the number in the field name.
        /// </summary>
        private static int intSetting13;
        private static int intSetting10;
        private static int intSetting11;
        private static int intSetting12;
        private static int intSetting14;
        private static int intSetting15;
        /// <summary>
        /// The string array settings hand out the stored array itself. A caller that changes an
        /// element changes the setting for everyone, and a null assignment is stored as given.
        /// </summary>
        private static string[] stringArraySetting01;
        private static string[] stringArraySetting02;

        /// <summary>
        /// Each property reads or writes its backing field directly. There is no range check, no
        /// notification and no locking. A write from one thread and a read on another are not
        /// synchronized by this code.
        /// </summary>
        public static int IntSetting01 { get { return intSetting01; } set { intSetting01 = value; } }
        /// <summary>
        /// FileRetryLimit accepts zero and negative values unchanged. How such a limit is treated
        /// depends only on the code that reads it.
        /// </summary>
        public static int FileRetryLimit { get { return intSetting02; } set { intSetting02 = value; } }
        /// <summary>
        /// FileRetryPauseMin and FileRetryPauseMax are set independently, and nothing here keeps
        /// Min no greater than Max. For example, setting Min to 500 and Max to 100 is accepted as
        /// is, so a caller that picks a pause between them must handle the reversed order.
        /// </summary>
        public static int FileRetryPauseMin { get { return intSetting03; } set { intSetting03 = value; } }
        public static int FileRetryPauseMax { get { return intSetting04; } set { intSetting04 = value; } }
        /// <summary>
        /// FileBufferSize is stored without checking. A value of zero or less passed on as a stream
        /// buffer size may be rejected by the code that receives it.
        /// </summary>
        public static int FileBufferSize { get { return intSetting05; } set { intSetting05 = value; } }
        public static int IntSetting06 { get { return intSetting06; } set { intSetting06 = value; } }
        public static int IntSetting07 { get { return intSetting07; } set { intSetting07 = value; } }
        public static int IntSetting08 { get { return intSetting08; } set { intSetting08 = value; } }
        public static int IntSetting09 { get { return intSetting09; } set { intSetting09 = value; } }
        /// <summary>
        /// The four Dns settings map to intSetting10, 11, 12 and 13. Because they can be changed at
        /// any time, a cache that reads capacity or lifetime only once will not see later writes.
        /// </summary>
        public static int DnsCacheCapacity { get { return intSetting10; } set { intSetting10 = value; } }
        public static int DnsLookupTimeout { get { return intSetting11; } set { intSetting11 = value; } }
        public static int DnsCacheLifetime { get { return intSetting12; } set { intSetting12 = value; } }
        public static int DnsRetryLimit { get { return intSetting13; } set { intSetting13 = value; } }
        public static int IntSetting14 { get { return intSetting14; } set { intSetting14 = value; } }
        public static int IntSetting15 { get { return intSetting15; } set { intSetting15 = value; } }
        /// <summary>
        /// RefreshServerDomains and UserAgents start with no assigned array. A reader must handle
        /// null until some caller sets one.
        /// </summary>
        public static string[] RefreshServerDomains { get { return stringArraySetting01; } set { stringArraySetting01 = value; } }
        public static string[] UserAgents { get { return stringArraySetting02; } set { stringArraySetting02 = value; } }
    }
}
