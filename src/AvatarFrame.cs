/*
 * Adds nothing to AvatarWrapperCustom; each constructor hands its AVATARTOADD or AvatarDescription
 * straight to the base constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Plank
{
    public class AvatarFrame:AvatarWrapperCustom
    {



        public AvatarFrame(AVATARTOADD a):base(a)
            {

            }

        public AvatarFrame(AvatarDescription ad):base(ad)
            {
            
            }



    }
}
