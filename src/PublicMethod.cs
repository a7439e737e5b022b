using System.Text;

public static class PublicMethod
{
    /// <summary>
    /// A null item appends nothing, and a call with no items gives an empty string.
    /// </summary>
    public static string StringBuild(params object[] objects)
    {
        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < objects.Length; i++)
        {
            sb.Append(objects[i]);
        }

        return sb.ToString();
    }
}
