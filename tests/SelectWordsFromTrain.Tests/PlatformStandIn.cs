using System;
using System.IO;
using SubwayService;

namespace SelectWordsFromTrain.Tests
{
    /// <summary>
    /// The ad platform's stand-in on 127.0.0.1:80 (/etc/hosts points the platform's names there),
    /// with two keywords in its data, and the words table holding those two and one it lacks.
    /// </summary>
    public sealed class PlatformStandIn : IDisposable
    {
        public readonly StringWriter Log = new StringWriter();
        private readonly Service service;

        public PlatformStandIn()
        {
            string data = Path.GetTempFileName();
            File.WriteAllLines(data, new[]
            {
                "雪纺长裙,15230,812,533,46,127,1587,20410,1533,751,38,96,1260",
                "手机壳,52310,3120,596,210,302,645,88012,6230,708,188,256,590",
            });
            service = new Service(data, Log);
            File.Delete(data);
            service.Start(80);

            DBHelper db = new DBHelper();
            db.ExecuteNonQuery("delete from words");
            db.ExecuteNonQuery("insert into words values('女装','连衣裙','长裙','雪纺','雪纺长裙','0')");
            db.ExecuteNonQuery("insert into words values('女装','连衣裙','长裙','真丝','真丝长裙','0')");
            db.ExecuteNonQuery("insert into words values('手机','配件','手机壳','硅胶','手机壳','1')");
        }

        public void Dispose()
        {
            service.Stop();
        }
    }
}
