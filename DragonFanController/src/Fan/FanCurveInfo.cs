/*
 * Pairs a model name with two lists, temperature and fan, set only through the constructor; their
 * entries correspond by index, as in the B106 entry {1,60,80} and {40,40,60}.
 */
using System.Collections.Generic;

namespace DragonFanController.Fan
{
    public class FanCurveInfo
    {
        public string model { private set; get; }
        public List<int> temperature { private set; get; }
        public List<int> fan { private set; get; }

        ///  model格式 B10B,  temperature格式  1,40,60   fan格式   40,40,40 即 B10B：模式为时，当CPU温度小于40度，则风扇为40；当大于60度，风扇是40度
        ///  结尾 20% 、30%、40%表示应用自身显示的风扇
        public FanCurveInfo(string _model, List<int> _temperature, List<int> _fan)
        {
            model = _model;
            temperature = _temperature;
            fan = _fan;
        }
    }
}
