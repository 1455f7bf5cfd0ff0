using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Texture2D = UnityEngine.Texture2D;
using KeyValuePair = System.Collections.Generic.KeyValuePair<string, string>;
using EasyMobile.Internal;

namespace EasyMobile
{
    /// <summary>
    /// The Contact class holds available information of a particular contact 
    /// on the device.
    /// </summary>
    [Serializable]
    public class Contact
    {
        // NOTE: Only available on iOS.
        [SerializeField, HideInInspector]
        private string id;
        [SerializeField]
        private string firstName;
        [SerializeField]
        private string middleName;
        [SerializeField]
        private string lastName;
        [SerializeField]
        private string company;
        /// <summary>
        /// DateTime.MinValue stands for "no birthday": Birthday returns null for it, and setting
        /// null stores it. A real birthday of DateTime.MinValue would therefore read back as null.
        /// </summary>
        [SerializeField]
        private DateTime birthday;
        [SerializeField]
        private StringStringKeyValuePair[] phoneNumbers;
        [SerializeField]
        private StringStringKeyValuePair[] emails;
        [SerializeField]
        private Texture2D photo;

        /// <summary>
        /// Null means LoadPhoto has nothing to call and returns without changing any state.
        /// </summary>
        internal Func<Texture2D> loadPhotoFunc;

        /// <summary>
        /// Gets the contact's ID. 
        /// </summary>
        /// <remarks>
        /// NOTE: This property is only available on iOS. On Android, it always returns <c>null</c>.
        /// </remarks>
        /// <value>The id.</value>
        public string Id { get { return id; } internal set { id = value; } }

        /// <summary>
        /// Gets the first name of the contact.
        /// </summary>
        /// <value>The first name.</value>
        public string FirstName { get { return firstName; } internal set { firstName = value; } }

        /// <summary>
        /// Gets the middle name of the contact.
        /// </summary>
        /// <value>The middle name.</value>
        public string MiddleName { get { return middleName; } internal set { middleName = value; } }

        /// <summary>
        /// Gets the last name of the contact.
        /// </summary>
        /// <value>The last name.</value>
        public string LastName { get { return lastName; } internal set { lastName = value; } }

        /// <summary>
        /// Gets the company of the contact.
        /// </summary>
        /// <value>The company.</value>
        public string Company { get { return company; } internal set { company = value; } }

        /// <summary>
        /// Gets the birthday of the contact.
        /// </summary>
        /// <remarks>
        /// NOTE: To get this property to work on Android, make sure you add "READ_CONTACTS" to the
        /// Contacts API's permissions.
        /// </remarks>
        /// <value>The birthday.</value>
        public DateTime? Birthday { get { return birthday == DateTime.MinValue ? (DateTime?)null : birthday; } internal set { birthday = value == null ? DateTime.MinValue : value.Value; } }

        /// <summary>
        /// Gets the phone numbers of the contact.
        /// </summary>
        /// <remarks>
        /// NOTE: The keys will be in natural language of the current system language.
        /// </remarks>
        /// <example>
        /// For example, if the user has a Vietnamese system language, then the key for a mobile
        /// number would be <c>Di động</c> instead of <c>Mobile</c>.
        /// </example>
        /// <value>The phone numbers.</value>
        public KeyValuePair[] PhoneNumbers { get { return phoneNumbers == null ? null : phoneNumbers.Where(pair => pair != null).Select(pair => new KeyValuePair(pair.Key, pair.Value)).ToArray(); } internal set {
            // The backing array is kept and reused where possible. A null value clears every slot.
            // A shorter value clears only the tail, e.g. 5 stored and 3 given clears slots 3 and
            // 4.
            if (phoneNumbers != null)
            {
                if (value == null)
                    // Not enough to fill array
                    Array.Clear(phoneNumbers, 0, phoneNumbers.Length);
                else if (phoneNumbers.Length > value.Length)
                    // Excessive, clear the rest of the array
                    Array.Clear(phoneNumbers, value.Length, phoneNumbers.Length - value.Length);
            }

            if (value != null)
            {
                // An empty value copies nothing. Because it is shorter than any existing array,
                // every slot has already been cleared, so reads return an empty array, or null if
                // no array was ever made.
                if (value.Length != 0)
                {
                    // Copy
                    if (phoneNumbers == null || value.Length > phoneNumbers.Length)
                        phoneNumbers = new StringStringKeyValuePair[value.Length];

                    // The array is replaced only when the value is longer than it. Otherwise the
                    // leading slots are overwritten in place.
                    for (int i = 0; i < value.Length; i++)
                        phoneNumbers[i] = new StringStringKeyValuePair(value[i]);
                }
            }
        }}

        /// <summary>
        /// Gets the email addresses of the contact.
        /// </summary>
        /// <remarks>
        /// NOTE: The keys will be in natural language of the current system language.
        /// </remarks>
        /// <example>
        /// For example, if the user has a Vietnamese system language, then the key for a home email
        /// would be <c>Nhà riêng</c> instead of <c>Home</c>.
        /// </example>
        /// <value>The emails.</value>
        public KeyValuePair[] Emails { get { return emails == null ? null : emails.Where(pair => pair != null).Select(pair => new KeyValuePair(pair.Key, pair.Value)).ToArray(); } internal set {
            // Same reuse-and-clear rule as PhoneNumbers: a null value clears all slots and a
            // shorter value clears the tail.
            if (emails != null)
            {
                if (value == null)
                    // Not enough to fill array
                    Array.Clear(emails, 0, emails.Length);
                else if (emails.Length > value.Length)
                    // Excessive, clear the rest of the array
                    Array.Clear(emails, value.Length, emails.Length - value.Length);
            }

            if (value != null)
            {
                if (value.Length != 0)
                {
                    // Copy
                    if (emails == null || value.Length > emails.Length)
                        emails = new StringStringKeyValuePair[value.Length];

                    // Entries are wrapped in new StringStringKeyValuePair objects, not stored as
                    // the given pairs.
                    for (int i = 0; i < value.Length; i++)
                        emails[i] = new StringStringKeyValuePair(value[i]);
                }
            }
        }}

        /// <summary>
        /// Gets the photo of the contact. If it hasn't been loaded yet, a <c>null</c>
        /// value will be returned.
        /// </summary>
        /// <value>The photo.</value>
        public Texture2D Photo { get { return photo; } internal set { photo = value; } }

        /// <summary>
        /// Gets a value indicating whether this instance is photo loaded.
        /// </summary>
        /// <value><c>true</c> if this instance is photo loaded; otherwise, <c>false</c>.</value>
        public bool IsPhotoLoaded { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is loading the photo.
        /// </summary>
        /// <value><c>true</c> if this instance is loading the photo; otherwise, <c>false</c>.</value>
        public bool IsLoadingPhoto { get; private set; }

        /// <summary>
        /// Loads the photo of the contact.
        /// </summary>
        public void LoadPhoto()
        {
            // A load that returned null leaves IsPhotoLoaded false, so a later call tries again.
            if (IsPhotoLoaded || IsLoadingPhoto || loadPhotoFunc == null)
                return;

            // The flag is only true during the synchronous call, so it only stops loadPhotoFunc
            // from starting a second load of itself. If loadPhotoFunc throws, the flag stays true
            // and later calls return early.
            IsLoadingPhoto = true;
            Photo = loadPhotoFunc();
            IsLoadingPhoto = false;
            IsPhotoLoaded = Photo != null;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="EasyMobile.Contact"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="EasyMobile.Contact"/>.</returns>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            // First and last name are always printed, even when null or empty. The other fields
            // appear only when they have a value.
            sb.AppendFormat("First name: {0}\nLast name: {1}\n", FirstName, LastName);

            if (!String.IsNullOrEmpty(MiddleName))
                sb.AppendFormat("Middle name: {0}\n", MiddleName);

            if (!String.IsNullOrEmpty(Company))
                sb.AppendFormat("Company: {0}\n", Company);

            // Only the date part is shown, in the current culture's short date format.
            if (Birthday != null)
                sb.AppendFormat("Birthday: {0}\n", Birthday.Value.Date.ToShortDateString());

            // Each read of PhoneNumbers or Emails builds a new array, so these checks build
            // several copies.
            if (PhoneNumbers != null && PhoneNumbers.Length > 0)
                sb.AppendFormat("Phone numbers: {0}\n", DictionaryToString(PhoneNumbers));

            if (Emails != null && Emails.Length > 0)
                sb.AppendFormat("Emails: {0}\n", DictionaryToString(Emails));

            sb.AppendFormat("Has photo: {0}", Photo != null);

            return sb.ToString();
        }

        /// <summary>
        /// Produces, e.g., "Mobile (123), Home (456)". ToString only passes non-empty arrays, so
        /// "None" is returned only to other callers.
        /// </summary>
        private string DictionaryToString(KeyValuePair[] dict)
        {
            if (dict == null || dict.Length == 0)
                return "None";

            // Turn the dictionary into an array of "key (value)" string braces => more friendly reading
            var stringArr = dict.Select(x => String.Format("{0} ({1})", x.Key, x.Value)).ToArray();
            return String.Join(", ", stringArr);
        }
    }
}
