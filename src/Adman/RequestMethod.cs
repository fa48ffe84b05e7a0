/*
 * Fixed set of HTTP method names: the private constructor allows only GET and POST, and ToString
 * returns the lowercase id that Loader switches on.
 */
namespace Adman
{
    public class RequestMethod
    {
        public static readonly RequestMethod GET = new RequestMethod("get");
        public static readonly RequestMethod POST = new RequestMethod("post");

        private readonly string id;

        private RequestMethod(string id)
        {
            this.id = id;
        }

        public override string ToString()
        {
            return this.id;
        }
    }
}
