/*
 * Holds one message recipient; ToString gives the phone number, with the name in front when one is
 * set.
 */
namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Recipient of the device's messages.
    /// </summary>
    public class MsgRecipient
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string PhoneNumber { get; set; }

        public override string ToString()
        {
            // A null or empty name gives the number alone.
            return string.IsNullOrEmpty(Name) ? PhoneNumber : $"{Name} ({PhoneNumber})";
        }
    }
}
