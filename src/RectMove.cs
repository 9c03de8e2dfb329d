/*
 * Keeps a one-axis scroll offset x and a snap target x_aim as 16.16 fixed-point ints, with x_step
 * pixels per slot. Drags move x directly, release picks a new target, and each update closes part
 * of the gap.
 */
using UnityEngine;

public class RectMove
{
    public int x;
    public int x_v;
    public int x_aim;
    public int x_step;
    private int x_num_max;

    private const int SELECT_MAX = 650;

    public void XMoveSet(int num,int num_max,int step)//跳转到xunm为位置的框
    {
        x_step = step;                  //步长
        x_num_max = num_max;            //最大圆点数
        // Shift binds looser than *, so this is (x_step * num) << 16; step 270 and num 2 give a
        // 540 px target, and x starts half a step back at 405 px.
        x_aim = x_step * num << 16;     //规定好的位置
        if (x_aim >= x_step * x_num_max << 16)//边界判定
        {
            x_aim = x_step * x_num_max << 16;
        }
        x =  x_aim - (x_step<<15); //当前位置
    }
    public void XMoveInto()
    {
        x =  x_aim - (x_step<<15);
    }

    public void XMoveUpdate()//靠拢动画
    {
        int x_derta = x_aim - x;
        if (x_derta >  SELECT_MAX<<16) x_derta =  SELECT_MAX<<16;
        if (x_derta < -SELECT_MAX<<16) x_derta = -SELECT_MAX<<16;
        // Moves a quarter of the gap, capped at 650 px: a 100 px gap moves 25 px.
        x += (x_derta >> 2);
    }

    public void XMoveUp()
    {
        int mult = 1;
        // Snaps a slot further once x passes the target by over x_step / 7 px (38 for 270) or the
        // drag was fast; speed -25 gives mult 2.
        if (x - x_aim > ((x_step / 7)<<16) || x_v < -10)//向上
        {
            if (x_v < -10)
            {
                mult = Mathf.Abs(x_v) / 10;
            }
            x_aim += mult * x_step << 16;
        }
        else if (x - x_aim < -( (x_step / 7)<<16) || x_v > 10)//向下
        {
            if (x_v > 10)
            {
                mult = (x_v) / 10;
            }
            x_aim -= mult * x_step << 16;
        }
        x_v = 0;
    }
    public void XMoveMove(int x_derta)
    {
        x_v = x_derta;
        x -= x_v << 16;
    }
}
