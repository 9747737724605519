/*
 * Declares an empty public Webservice class in the model namespace, with no members.
 */
namespace ElreTec.Model
{
    public class Webservice
    {
    }
}
